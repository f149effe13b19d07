/*
 * Holds the account id returned for the user's PomVom account.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class PomVomAccountResponse
    {
        [JsonProperty("accountId")]
        public string AccountId { get; set; }
    }
}
