/*
 * Cancels a booking identified by its spId together with a barcode.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class CancelBookingRequest
    {
        [JsonProperty("spId")]
        public long SpId { get; set; }
        
        [JsonProperty("barcode")]
        public string Barcode { get; set; }
    }
}
