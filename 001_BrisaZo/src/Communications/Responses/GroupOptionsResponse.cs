/*
 * Holds the group leaders and ticket claims offered when a group is set up.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrisaZo.Models;

namespace BrisaZo.Communications.Responses
{
    public class GroupOptionsResponse
    {
        [JsonProperty("groupLeaders")]
        public List<GroupLeader> GroupLeaders { get; set; }

        [JsonProperty("items")]
        public List<TicketClaim> Items { get; set; }
    }
}
