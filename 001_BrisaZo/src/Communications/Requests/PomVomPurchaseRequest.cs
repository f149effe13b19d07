/*
 * Purchase body pairing a media id with a unique id.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class PomvomPurchaseRequest
    {
        [JsonProperty("mediaId")]
        public string MediaId { get; set; }
        
        [JsonProperty("uniqueId")]
        public string UniqueId { get; set; }
    }
}
