/*
 * Carries a guest's reference, pass number, names, ticket date text and photo as a JSON request
 * body.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class AddGuestDetailsRequest
    {
        [JsonProperty("reference")] 
        public string Reference { get; set; }
        
        [JsonProperty("pass_no")] 
        public string PassNumber { get; set; }
        
        [JsonProperty("first_name")] 
        public string FirstName { get; set; }
        
        [JsonProperty("last_name")] 
        public string LastName { get; set; }
        
        /// <summary>
        /// The date is sent as text exactly as given, with no converter.
        /// </summary>
        [JsonProperty("ticket_date")] 
        public string TicketDateString { get; set; }
        
        /// <summary>
        /// Newtonsoft writes a byte array as a base64 string, so raw image bytes go here, not
        /// pre-encoded text.
        /// </summary>
        [JsonProperty("base64_image")]
        public byte[] ImageData { get; set; }
    }
}
