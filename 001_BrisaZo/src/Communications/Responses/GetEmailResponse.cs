/*
 * Holds the account's email address returned by the API.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class GetEmailResponse
    {
        [JsonProperty("email")]
        public string EmailAddress { get; set; }

    }
}
