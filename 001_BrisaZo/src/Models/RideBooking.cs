namespace BrisaZo.Models
{
    /// <summary>
    /// The booking made by BookRide; Id is the booking's SpId.
    /// </summary>
    public class RideBooking
    {
        public long Id { get; set; }
    }
}
