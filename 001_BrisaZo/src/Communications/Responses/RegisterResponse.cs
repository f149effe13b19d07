/*
 * Holds the user id and token returned after registration.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class RegisterResponse : ApiResponse
    {
        [JsonProperty("user_id")]
        public long UserId { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
