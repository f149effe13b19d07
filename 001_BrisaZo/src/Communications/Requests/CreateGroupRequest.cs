/*
 * Describes a new group for a ticket date: its name, leader barcode and member barcodes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BrisaZo.Formatters;

namespace BrisaZo.Communications.Requests
{
    public class CreateGroupRequest
    {
        /// <summary>
        /// DateTimeFormatConverter controls how this date is written, instead of Newtonsoft's
        /// default date format.
        /// </summary>
        [JsonProperty("ticketDate")]
        [JsonConverter(typeof(DateTimeFormatConverter))]
        public DateTime TicketDate { get; set; }
        
        [JsonProperty("groupName")]
        public string GroupName { get; set; }
        
        [JsonProperty("groupLeader")]
        public string GroupLeaderBarcode { get; set; }
        
        [JsonProperty("groupMembers")]
        public List<string> GroupMembers { get; set; }
    }
}
