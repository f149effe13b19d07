/*
 * Wraps the single media item found by a code lookup.
 */
using Newtonsoft.Json;
using BrisaZo.Communications.Responses;
using BrisaZo.Models.PomVom;

namespace BrisaZo.Communications.PomVom.Responses
{
    public class FindMediaResponse
    {
        [JsonProperty("media")]
        public MediaItem Media { get; set; }
    }
}
