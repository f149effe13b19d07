/*
 * Asks whether an account exists for an email.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class HasAccountRequest
    {
        [JsonProperty("email")]
        public string Email { get; set; }
    }
}
