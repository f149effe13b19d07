/*
 * Login body with email, password and a device name sent as "device_name".
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class LoginRequest
    {
        [JsonProperty("email")]
        public string Email { get; set; }
        
        [JsonProperty("password")]
        public string Password { get; set; }
        
        [JsonProperty("device_name")]
        public string DeviceName { get; set; }
    }
}
