namespace BrisaZo.Models
{
    /// <summary>
    /// One guest of a collected booking.
    /// </summary>
    public class RideBookingGuest
    {
        public string FullName { get; set; }
        public string ImageUrl { get; set; }
    }
}
