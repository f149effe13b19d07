/*
 * Three delivery preference flags plus a push token; PushToken is sent under "device_token".
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class NotificationPreferenceRequest
    {
        [JsonProperty("by_notification")]
        public bool ByNotification { get; set; }
        
        [JsonProperty("by_email")]
        public bool ByEmail { get; set; }
        
        [JsonProperty("by_sms")]
        public bool BySms { get; set; }
        
        [JsonProperty("device_token")]
        public string PushToken { get; set; }
    }
}
