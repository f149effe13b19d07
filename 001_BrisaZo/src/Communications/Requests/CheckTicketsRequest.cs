/*
 * Sends a list of barcodes to check against one ride id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class CheckTicketsRequest
    {
        [JsonProperty("barcodes")]
        public List<string> Barcodes { get; set; }

        [JsonProperty("rideId")]
        public long RideId { get; set; }
    }
}
