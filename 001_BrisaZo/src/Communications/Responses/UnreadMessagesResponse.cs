/*
 * Holds the unread message count.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class UnreadMessagesResponse
    {
        [JsonProperty("unread")]
        public int UnreadCount { get; set; }
    }
}
