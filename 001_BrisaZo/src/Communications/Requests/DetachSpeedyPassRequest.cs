/*
 * Carries the barcode whose speedy pass is detached.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class DetachSpeedyPassRequest
    {
        [JsonProperty("barcode")]
        public string Barcode { get; set; }
    }
}
