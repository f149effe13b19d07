/*
 * A plain data holder for one active booking; every member is an auto-property, so it does no
 * checking and raises no change notice when a value is set.
 */
using System;
using BrisaZo.Enums;

namespace BrisaZo.Models
{
    /// <summary>
    /// A ride booking that is not yet collected or cancelled.
    /// </summary>
    public class ActiveBooking
    {
        /// <summary>
        /// Matches the Id of the RideBooking that BookRide returns for this booking.
        /// </summary>
        public long SpId { get; set; }
        public string Barcode { get; set; }
        public RideBookingType SpeedyPassType { get; set; }
        public string StReference { get; set; }
        public DateTime RideDateTime { get; set; }
        public bool IsEnso { get; set; }
        public bool QueuingFinished { get; set; }
        public int QueueMins { get; set; }
        public string RideName { get; set; }
        public string RideImageUrl { get; set; }
        public long RideId { get; set; }
        public string FullName { get; set; }
        /// <summary>
        /// Nothing on the class raises a change notice, so a bound view does not see later changes
        /// to IsSelected.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
