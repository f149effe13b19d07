/*
 * One page of entitlements read from the "result" list, with a flag saying whether more exist.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrisaZo.Models.PomVom;

namespace BrisaZo.Communications.PomVom.Responses
{
    public class EntitlementsResponse
    {
        [JsonProperty("result")]
        public List<Entitlement> Entitlements { get; set; }
        
        [JsonProperty("hasMore")]
        public bool HasMore { get; set; }
    }
}
