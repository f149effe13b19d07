/*
 * Request body carrying one unique id to attach as media.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.PomVom.Requests
{
    public class AddMediaRequest
    {
        [JsonProperty("uniqueId")]
        public string UniqueId { get; set; }
    }
}
