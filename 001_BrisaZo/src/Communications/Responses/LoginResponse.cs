/*
 * Holds the user id, token and email returned after a successful login.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class LoginResponse : ApiResponse
    {
        [JsonProperty("user_id")]
        public long UserId { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("email")]
        public string EmailAddress { get; set; }
    }
}
