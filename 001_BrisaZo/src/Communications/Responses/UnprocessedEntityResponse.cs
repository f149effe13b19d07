/*
 * Error body; keys map to lists of message strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class UnprocessedEntityResponse
    {
        [JsonProperty("errors")]
        public Dictionary<string, List<string>> Errors { get; set; }
    }
}
