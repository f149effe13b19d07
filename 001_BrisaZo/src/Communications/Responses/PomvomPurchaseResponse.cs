/*
 * Holds the checkout URL for a PomVom purchase.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class PomvomPurchaseResponse
    {
        [JsonProperty("url")]
        public string CheckoutUrl { get; set; }
    }
}
