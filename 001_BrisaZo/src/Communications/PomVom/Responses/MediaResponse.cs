/*
 * One page of media items; here HasMore is read from the "more" key, not "hasMore".
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrisaZo.Models.PomVom;

namespace BrisaZo.Communications.PomVom.Responses
{
    public class MediaResponse
    {
        [JsonProperty("more")]
        public bool HasMore { get; set; }
        
        [JsonProperty("media")]
        public List<MediaItem> Media { get; set; }
    }
}
