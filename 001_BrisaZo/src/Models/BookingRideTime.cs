using System;

namespace BrisaZo.Models
{
    /// <summary>
    /// The server's clock and the booked ride time, read for the countdown.
    /// </summary>
    public class BookingRideTime
    {
        public DateTime ServerDateTime { get; set; }
        public DateTime RideDateTime { get; set; }
        public bool QueuingFinished { get; set; }
    }
}
