/*
 * Tickets split into a "groups" list and an "items" list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrisaZo.Models;

namespace BrisaZo.Communications.Responses
{
    public class TicketResponse
    {
        [JsonProperty("groups")]
        public List<TicketGroup> Groups { get; set; }
        [JsonProperty("items")]
        public List<TicketItem> Items { get; set; }
    }
}
