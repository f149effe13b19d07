/*
 * Requests e-ticket items by reference; the ticket number is nullable, so it can be left unset.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class EticketItemsRequest
    {
        [JsonProperty("reference")]
        public string Reference { get; set; }
        
        [JsonProperty("ticket_num")]
        public int? TicketNumber { get; set; }
    }
}
