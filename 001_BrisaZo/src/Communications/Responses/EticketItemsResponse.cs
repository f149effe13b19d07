/*
 * Holds the e-ticket items listing: sale and booking identifiers, the ticket claims, and any
 * groups along with whether a new group may be created. It also carries ticket totals. All fields
 * are mapped from snake_case or camelCase JSON keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrisaZo.Models;

namespace BrisaZo.Communications.Responses
{
    public class EticketItemsResponse
    {
        [JsonProperty("sales_id")]
        public long SalesId { get; set; }

        [JsonProperty("reference")]
        public string Reference { get; set; }

        /// <summary>
        /// The "ticketDate" value is kept as raw text here and is not parsed into a date.
        /// </summary>
        [JsonProperty("ticketDate")]
        public string TicketDateString { get; set; }

        /// <summary>
        /// This is nullable, so a missing or null "ticket_num" stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("ticket_num")]
        public int? TicketNumber { get; set; }

        /// <summary>
        /// Stays null when the JSON has no "items" key.
        /// </summary>
        [JsonProperty("items")]
        public IList<TicketClaim> Items { get; set; }

        [JsonProperty("can_create_group")]
        public bool CanCreateGroup { get; set; }

        [JsonProperty("groups")]
        public List<Group> Groups { get; set; }

        [JsonProperty("uncollected_tickets")]
        public int UncollectedTickets { get; set; }

        [JsonProperty("total_tickets")]
        public int TotalTickets { get; set; }
    }
}
