/*
 * Account creation body; UserIdentifier is sent under the "phone" key.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.PomVom.Requests
{
    public class CreateAccountRequest
    {
        [JsonProperty("phone")]
        public string UserIdentifier { get; set; }
    }
}
