namespace BrisaZo.Models
{
    /// <summary>
    /// A group that can book a ride as one.
    /// </summary>
    public class TicketGroup
    {
        public string Barcode { get; set; }
        public string FullName { get; set; }
    }
}
