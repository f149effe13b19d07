/*
 * Result body with a message and a numeric status code.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.PomVom.Responses
{
    public class AddMediaResponse
    {
        [JsonProperty("message")]
        public string Message { get; set; }
        
        [JsonProperty("statusCode")]
        public int StatusCode { get; set; }
    }
}
