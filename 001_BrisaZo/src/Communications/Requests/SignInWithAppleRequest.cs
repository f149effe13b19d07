/*
 * Apple sign-in body carrying a token and a device name; the named PropertyName form maps the
 * keys.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class SignInWithAppleRequest
    {
        [JsonProperty(PropertyName = "device_name")]
        public string DeviceName { get; set; }

        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }
    }
}
