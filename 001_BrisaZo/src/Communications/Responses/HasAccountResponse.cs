/*
 * Reports whether an email already has an account, and if so which user id it belongs to.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class HasAccountResponse : ApiResponse
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("has_account")]
        public bool HasAccount { get; set; }

        [JsonProperty("user_id")]
        public long UserId { get; set; }
    }
}
