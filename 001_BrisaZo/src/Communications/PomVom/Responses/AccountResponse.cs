/*
 * Holds an account record read from JSON: its id, phone, type, linked unique ids, three
 * timestamps, and marketing and SMS flags.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrisaZo.Communications.PomVom.Responses
{
    public class AccountResponse
    {
        [JsonProperty("accountId")]
        public string AccountId { get; set; }
        
        [JsonProperty("phone")]
        public string Phone { get; set; }
        
        [JsonProperty("accountType")]
        public string AccountType { get; set; }
        
        /// <summary>
        /// Stays null when the JSON has no "uniqueIds" property.
        /// </summary>
        [JsonProperty("uniqueIds")]
        public List<string> UniqueIds { get; set; }
        
        /// <summary>
        /// The three timestamps are kept as raw long values exactly as received; no unit conversion
        /// happens here.
        /// </summary>
        [JsonProperty("created")]
        public long CreatedTimestamp { get; set; }
        
        [JsonProperty("modified")]
        public long ModifiedTimestamp { get; set; }
        
        [JsonProperty("lastLoginTime")]
        public long LastLoginTimestamp { get; set; }
        
        /// <summary>
        /// The flags default to false when the JSON omits them.
        /// </summary>
        [JsonProperty("marketingSmsScheduled")]
        public bool MarketingSmsScheduled { get; set; }
        
        [JsonProperty("enableMarketing")]
        public bool EnableMarketing { get; set; }
        
        [JsonProperty("notifyBySms")]
        public bool NotifyBySms { get; set; }
    }
}
