/*
 * Shows ride guest details through a view model built from static booking properties, which
 * callers must set before creating the page.
 */
using BrisaZo.Models;
using BrisaZo.Services;
using BrisaZo.ViewModels.QueueTimes;
using BrisaZo.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.QueueTimes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RideGuestDetailsPage : BaseContentPage
    {

        RideGuestDetailsViewModel viewModel;

        public static RideBookingDetails RideBookingDetails { get; set; }

        public static ActiveBooking ActiveBooking { get; set; }

        public static RideBookingType RideBookingType { get; set; }

        public RideGuestDetailsPage()
        {

            BindingContext = viewModel = new RideGuestDetailsViewModel(RideBookingDetails, RideBookingType, ActiveBooking);
            // Only the details are cleared after handing them over, so each new page needs them
            // set again, while ActiveBooking and RideBookingType keep their values.
            RideBookingDetails = null;

            InitializeComponent();

        }

    }
}
