/*
 * Request body listing media ids to add to an account.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrisaZo.Communications.PomVom.Requests
{
    public class AddMediaItemRequest
    {
        [JsonProperty("mediaIds")]
        public List<string> MediaIds { get; set; }
    }
}
