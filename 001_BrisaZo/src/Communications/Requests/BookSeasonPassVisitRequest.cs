/*
 * Books a season pass visit by pass number and date id.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class BookSeasonPassVisitRequest
    {
        [JsonProperty("pass_no")]
        public string PassNo { get; set; }
        
        [JsonProperty("date_id")]
        public long DateId { get; set; }
    }
}
