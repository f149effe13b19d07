using System.Collections.Generic;

namespace BrisaZo.Models
{
    /// <summary>
    /// A collected booking: the ride and the guests who ride.
    /// </summary>
    public class RideBookingDetails
    {
        public string RideName { get; set; }
        public string RideDateString { get; set; }
        public string UpdatedAgo { get; set; }
        public List<RideBookingGuest> Guests { get; set; }
    }
}
