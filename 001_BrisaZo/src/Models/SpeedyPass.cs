namespace BrisaZo.Models
{
    /// <summary>
    /// A speedy pass bought with a booking, attached to a ticket or not.
    /// </summary>
    public class SpeedyPass
    {
        public string TransactionNumber { get; set; }
        public string Description { get; set; }
        public bool IsAttached { get; set; }
    }
}
