/*
 * Unlock request body pairing lists of media ids and account ids.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrisaZo.Communications.PomVom.Requests
{
    public class UnlockMediaRequest
    {
        [JsonProperty("mediaIds")]
        public List<string> MediaIds { get; set; }
        
        [JsonProperty("accountIds")]
        public List<string> AccountIds { get; set; }
    }
}
