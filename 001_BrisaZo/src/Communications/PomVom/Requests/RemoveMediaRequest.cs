/*
 * Request body listing the media ids to remove from an account.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrisaZo.Communications.PomVom.Requests
{
    public class RemoveMediaRequest
    {
        [JsonProperty("mediaIds")]
        public List<string> MediaIds { get; set; }
    }
}
