namespace BrisaZo.Models
{
    /// <summary>
    /// What the claim steps carry from one page to the next.
    /// </summary>
    public class TicketClaimContext
    {
        public string FirstName { get; set; }
        public string Reference { get; set; }
        public int TotalTickets { get; set; }
        public int UnclaimedTickets { get; set; }
        public int ClaimedTickets { get; set; }
        public int TicketsToClaim { get; set; }
    }
}
