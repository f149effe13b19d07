/*
 * Ride booking body; it mixes the snake_case "level_id" key with the camel-case "rideId" key.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class BookRideRequest
    {
        [JsonProperty("barcode")]
        public string Barcode { get; set; }
        
        [JsonProperty("level_id")]
        public int LevelId { get; set; }
        
        [JsonProperty("rideId")]
        public int RideId { get; set; }
    }
}
