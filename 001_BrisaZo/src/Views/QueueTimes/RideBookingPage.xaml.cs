/*
 * Shows a ride booking page whose view model is built from two static properties set beforehand,
 * then loads its e-ticket items every time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using BrisaZo.ViewModels.QueueTimes;
using System.Net.Http;
using BrisaZo.Models;
using BrisaZo.Enums;
using Acr.UserDialogs;

namespace BrisaZo.Views.QueueTimes
{
    public partial class RideBookingPage : BaseContentPage
    {
        /// <summary>
        /// Only the constructor reads these, so set both before creating the page.
        /// </summary>
        public static RideBookingType RideBookingType { get; set; }
        public static QueueTime QueueTime { get; set; }

        RideBookingViewModel viewModel;

        public RideBookingPage()
        {
            BindingContext = viewModel = new RideBookingViewModel(RideBookingType, QueueTime);
            InitializeComponent();
            QueueTime = null; // so that it doesn't waste memory for the rest of the application duration.
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            viewModel.LoadEticketItemsCommand.Execute(null);
        }
    }
}
