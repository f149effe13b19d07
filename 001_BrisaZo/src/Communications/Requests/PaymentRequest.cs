/*
 * Payment body with a purchase type, barcode and ride id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BrisaZo.Enums;

namespace BrisaZo.Communications.Requests
{
    public class PaymentRequest
    {
        /// <summary>
        /// StringEnumConverter writes the enum member's name, not its number.
        /// </summary>
        [JsonProperty("purchase_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public PurchaseType PurchaseType { get; set; }
        
        [JsonProperty("barcode")]
        public string Barcode { get; set; }
        
        [JsonProperty("rideId")]
        public long RideId { get; set; }
    }
}
