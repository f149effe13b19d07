namespace BrisaZo.Models
{
    /// <summary>
    /// A ride that a speedy pass can book.
    /// </summary>
    public class Ride
    {
        public int RideId { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public string Category { get; set; }
        public int QueueTimeMinutes { get; set; }
    }
}
