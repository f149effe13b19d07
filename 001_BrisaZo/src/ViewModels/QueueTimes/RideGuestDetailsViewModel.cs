/*
 * Holds the booking details returned when a ride booking is collected, together with the booking
 * type, for display. The constructor turns the type into a label and an Enso flag. All values are
 * set once, and no change notifications are raised.
 */
using BrisaZo.Communications;
using BrisaZo.Communications.Responses;
using BrisaZo.Enums;
using BrisaZo.Models;
using BrisaZo.Views;
using BrisaZo.Views.QueueTimes;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.QueueTimes
{
    public class RideGuestDetailsViewModel : BaseViewModel
    {
        public RideBookingDetails RideBookingDetails { get; set; }
        public RideBookingType RideBookingType { get; set; }
        public string RideBookingTypeString { get; set; }
        public bool IsEnso { get; set; }

        public RideGuestDetailsViewModel(RideBookingDetails rideBookingDetails, RideBookingType rideBookingType, ActiveBooking activeBooking)
        {
            IsEnso = false;
            RideBookingType = rideBookingType;
            RideBookingDetails = rideBookingDetails;

            // SpeedyPass and SpeedyOne get labels and leave IsEnso false. Enso and EnsoVip set
            // IsEnso true. Any other type leaves RideBookingTypeString null.
            switch (RideBookingType)
            {
                case RideBookingType.SpeedyPass:
                    RideBookingTypeString = "Speedy Pass";
                    break;
                case RideBookingType.SpeedyOne:
                    RideBookingTypeString = "Speedy One";
                    break;
                case RideBookingType.Enso:
                    RideBookingTypeString = "Enso";
                    IsEnso = true;
                    break;
                case RideBookingType.EnsoVip:
                    RideBookingTypeString = "Enso VIP";
                    IsEnso = true;
                    break;
            }
        }
    }
}
