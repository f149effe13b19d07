/*
 * Links a transaction number to a barcode; TransactionNumber is sent as "trans_no".
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class AttachSpeedyPassRequest
    {
        [JsonProperty("trans_no")]
        public string TransactionNumber { get; set; }
        
        [JsonProperty("barcode")]
        public string Barcode { get; set; }
    }
}
