/*
 * Speedy passes grouped under a single reference, read from the "items" list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrisaZo.Models;

namespace BrisaZo.Communications.Responses
{
    public class SpeedyPassResponse
    {
        [JsonProperty("reference")]
        public string Reference { get; set; }
        [JsonProperty("items")]
        public List<SpeedyPass> SpeedyPasses { get; set; }
    }
}
