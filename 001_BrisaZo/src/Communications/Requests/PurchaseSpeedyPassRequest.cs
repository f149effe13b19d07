/*
 * Buys speedy passes at one level for a list of barcodes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class PurchaseSpeedyPassRequest
    {
        [JsonProperty("level_id")]
        public long LevelId { get; set; }
        
        [JsonProperty("barcodes")]
        public List<string> Barcodes { get; set; }
    }
}
