/*
 * Registration body with name, email, password and a device name sent as "device_name".
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class RegisterRequest
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("device_name")]
        public string DeviceName { get; set; }
    }
}
