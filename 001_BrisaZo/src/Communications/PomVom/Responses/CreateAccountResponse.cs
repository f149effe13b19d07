/*
 * Holds the account id returned when an account is created.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.PomVom.Responses
{
    public class CreateAccountResponse
    {
        [JsonProperty("accountId")]
        public string AccountId { get; set; }
    }
}
