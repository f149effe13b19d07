/*
 * Holds the URL where a payment is completed.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class PaymentResponse
    {
        [JsonProperty("url")]
        public string PaymentUrl { get; set; }
    }
}
