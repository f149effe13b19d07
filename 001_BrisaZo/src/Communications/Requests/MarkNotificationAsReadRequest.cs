/*
 * Names the notification to mark as read by its id.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class MarkNotificationAsReadRequest
    {
        [JsonProperty("notification_id")]
        public long NotificationId { get; set; }
    }
}
