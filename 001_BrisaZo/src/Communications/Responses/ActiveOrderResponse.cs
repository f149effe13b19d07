/*
 * Holds an order reference and its ticket date, read from JSON by Newtonsoft.
 */
using System;
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    public class ActiveOrderResponse
    {
        [JsonProperty("streference")]
        public string Reference { get; set; }

        /// <summary>
        /// Newtonsoft parses the JSON value into a DateTime here.
        /// </summary>
        [JsonProperty("ticketDate")]
        public DateTime TicketDate { get; set; }
    }
}
