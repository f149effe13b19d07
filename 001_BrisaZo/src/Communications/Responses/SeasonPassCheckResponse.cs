/*
 * Reports whether the user holds a season pass.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class SeasonPassCheckResponse
    {
        [JsonProperty("has_sp")]
        public bool HasSeasonPass { get; set; }
    }
}
