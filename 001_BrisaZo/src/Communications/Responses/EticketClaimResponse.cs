/*
 * Holds the result of claiming an e-ticket: its reference and the counts of total, collected and
 * uncollected tickets.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class EticketClaimResponse
    {
        [JsonProperty("reference")]
        public string Reference { get; set; }

        [JsonProperty("total_tickets")]
        public int TotalTickets { get; set; }

        [JsonProperty("un_collected")]
        public int UncollectedTickets { get; set; }

        [JsonProperty("collected_tickets")]
        public int CollectedTickets { get; set; }
    }
}
