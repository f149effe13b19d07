/*
 * Holds the barcode and ride id returned when tickets are checked against a ride.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class CheckTicketsResponse
    {
        [JsonProperty("barcode")]
        public string Barcode { get; set; }

        [JsonProperty("rideId")]
        public long RideId{ get; set; }
    }
}
