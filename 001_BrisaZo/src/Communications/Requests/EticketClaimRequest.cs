/*
 * Claims an e-ticket by reference and the purchaser's first name.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class EticketClaimRequest
    {
        [JsonProperty("reference")]
        public string Reference { get; set; }
        
        [JsonProperty("purchaser_firstname")]
        public string PurchaserFirstName { get; set; }
    }
}
