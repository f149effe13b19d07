/*
 * Collects a booking for a ride; Pin is sent under the "op_pin" key.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class CollectBookingRequest
    {
        [JsonProperty("spId")]
        public long SpId { get; set; }
        
        [JsonProperty("rideId")]
        public long RideId { get; set; }
        
        [JsonProperty("op_pin")]
        public string Pin { get; set; }
    }
}
