namespace BrisaZo.Models
{
    /// <summary>
    /// A ticket that can book a ride, with the speedy pass attached to it if any.
    /// </summary>
    public class TicketItem
    {
        public string Barcode { get; set; }
        public string FullName { get; set; }
        public SpeedyPass SpeedyPass { get; set; }
    }
}
