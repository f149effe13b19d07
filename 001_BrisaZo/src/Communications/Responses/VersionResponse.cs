/*
 * Holds required and recommended version strings and a PomVom status flag.
 */
using System;
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class VersionResponse
    {
        [JsonProperty("required")]
        public string RequiredVersionString { get; set; }
        
        [JsonProperty("recommended")]
        public string RecommendedVersionString { get; set; }

        [JsonProperty("pomvom_status")]
        public bool PomvomStatus { get; set; }
        
        /// <summary>
        /// Parsed on each access and kept out of JSON. "2.1.0" gives 2.1.0, while null or malformed
        /// text throws.
        /// </summary>
        [JsonIgnore]
        public Version RequiredVersion => new Version(this.RequiredVersionString);
        
        [JsonIgnore]
        public Version RecommendedVersion => new Version(this.RecommendedVersionString);
    }
}
