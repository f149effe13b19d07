/*
 * Holds the user's notification choices for push, email and SMS.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class NotificationPreferenceResponse
    {
        [JsonProperty("by_notification")]
        public bool ByNotification { get; set; }

        [JsonProperty("by_email")]
        public bool ByEmail { get; set; }

        [JsonProperty("by_sms")]
        public bool BySms { get; set; }
    }
}
