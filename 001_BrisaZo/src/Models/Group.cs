using System.Collections.Generic;

namespace BrisaZo.Models
{
    /// <summary>
    /// An eTicket group: one barcode that stands for its members.
    /// </summary>
    public class Group
    {
        public string Barcode { get; set; }
        public string Name { get; set; }
        public List<TicketClaim> Members { get; set; }
    }
}
