/*
 * Shows one active ride booking, picked out by its SpId, while the guest waits, and lets them
 * cancel it or have it collected. ExecuteLoadDetails fetches the active bookings and fills
 * ActiveBooking and the display fields, which the cancel, scan and PIN commands then use.
 * Collection happens by scanning a ride QR code or by an operator entering a PIN. Either way, the
 * result, booking and type go to RideGuestDetailsPage through its static properties, and that page
 * replaces this one.
 */
using BrisaZo.Communications;
using BrisaZo.Enums;
using BrisaZo.Models;
using BrisaZo.Views.QueueTimes;
using System;
using System.Linq;
using System.Windows.Input;
using BrisaZo.Interfaces;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.QueueTimes
{
    public class RideWaitingViewModel : BaseViewModel
    {
        public RideBookingType RideBookingType { get; set; }
        public string Reference { get; set; }
        public long SpId { get; set; }
        public ActiveBooking ActiveBooking { get; set; }
        public string RideName { get; set; }
        public string RideImageUrl { get; set; }
        public string DateString { get; set; }
        public bool IsEnso { get; set; }
        public bool CanCancel { get; set; }
        public ICommand ScanCommand { get; set; }
        public ICommand PinCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand LoadDetailsCommand { get; set; }

        public RideWaitingViewModel(RideBookingType rideBookingType, string reference, long spId)
        {
            RideBookingType = rideBookingType;
            Reference = reference;
            SpId = spId;

            LoadDetailsCommand = new Command(ExecuteLoadDetails);
            CancelCommand = new Command(ExecuteCancel);
            ScanCommand = new Command(ExecuteScan);
            PinCommand = new Command(ExecutePin);
            IsEnso = rideBookingType == RideBookingType.Enso || rideBookingType == RideBookingType.EnsoVip;
        }

        void ExecuteLoadDetails()
        {
            RunApiCommand(async () =>
            {
                var response = await ServiceClient.Shared.GetActiveBooking();
                // First throws when no active booking has this SpId.
                ActiveBooking = response.Bookings?.Where(x => x.SpId == SpId).First();
                
                var daySuffix = GetDayNumberSuffix(ActiveBooking.RideDateTime);
                RideName = ActiveBooking.RideName;
                RideImageUrl = ActiveBooking.RideImageUrl;
                // The format gives the short day name, the day of month without a leading zero
                // plus its suffix (22 gives "22nd"), the short month name and the year. It then
                // adds '@', the hour on a 12-hour clock without a leading zero, the minutes and
                // the AM/PM designator.
                DateString = $"{ActiveBooking.RideDateTime:ddd} {ActiveBooking.RideDateTime:%d}{daySuffix} {ActiveBooking.RideDateTime:MMM} {ActiveBooking.RideDateTime:yyyy} @ {ActiveBooking.RideDateTime:%h:mm tt}";
                // Cancelling is offered only for a booking of type SpeedyPass that has a positive
                // SpId and is not Enso.
                CanCancel = ActiveBooking.SpId > 0 && !ActiveBooking.IsEnso && ActiveBooking.SpeedyPassType == RideBookingType.SpeedyPass;
                
                // These are plain auto-properties, so the bound view learns of the new values only
                // through these explicit notifications.
                OnPropertyChanged(nameof(CanCancel));
                OnPropertyChanged(nameof(RideName));
                OnPropertyChanged(nameof(DateString));
                OnPropertyChanged(nameof(RideImageUrl));
            }, showBusyDialog: false);
        }

        async void ExecuteCancel()
        {
            var confirmCancel = await App.Current.MainPage.DisplayAlert("Cancel", "Are you sure?", "Yes, cancel", "No");

            // Cancellation proceeds only after the user picks "Yes, cancel".
            if (confirmCancel == false)
            {
                return;
            }
            
            RunApiCommand(async () =>
            {
                await ServiceClient.Shared.CancelBooking(ActiveBooking);
                
                Shell.Current.GoToAsync("..");
            }, showBusyDialog: false);
        }

        async void ExecuteScan()
        {
            var qrScanner = DependencyService.Get<IQrScanningService>();
            string barcode = await qrScanner.ScanAsync();

            // The scanned code must parse as a whole number, which is used as the ride id. An
            // empty result or any other text does nothing.
            if (!string.IsNullOrEmpty(barcode) && long.TryParse(barcode, out long rideId))
            {
                RunApiCommand(async () =>
                {
                    RideGuestDetailsPage.RideBookingDetails = await ServiceClient.Shared.CollectBooking(ActiveBooking.SpId, rideId);
                    RideGuestDetailsPage.ActiveBooking = ActiveBooking;
                    RideGuestDetailsPage.RideBookingType = RideBookingType;
                    // ".." pops this page, and RideGuestDetailsPage is pushed in its place.
                    Shell.Current.GoToAsync("../RideGuestDetailsPage");
                }, showBusyDialog: false);
            }
        }

        async void ExecutePin()
        {
            // The prompt takes at most four characters on a numeric keyboard. The PIN is sent with
            // the booking's own ride id rather than a scanned one.
            var result = await Shell.Current.CurrentPage.DisplayPromptAsync("Enter PIN", "Please hand your phone to the ride operator to enter a PIN.", "Ok", "Cancel", "Enter operator PIN", 4, Keyboard.Numeric);
            var pin = result;
            
            // cancelled
            if (string.IsNullOrEmpty(pin))
            {
                return;
            }
            
            RunApiCommand(async () => {
                RideGuestDetailsPage.RideBookingDetails = await ServiceClient.Shared.CollectBookingWithPin(ActiveBooking.SpId, ActiveBooking.RideId, pin);
                RideGuestDetailsPage.ActiveBooking = ActiveBooking;
                RideGuestDetailsPage.RideBookingType = RideBookingType;
                Shell.Current.GoToAsync("../RideGuestDetailsPage");
            }, showBusyDialog: false);
        }

        /// <summary>
        /// Returns the English ordinal suffix for the day of month: 1, 21 and 31 give "st", 2 and
        /// 22 "nd", 3 and 23 "rd", and every other day, including 11 to 13, "th".
        /// </summary>
        private static string GetDayNumberSuffix(DateTime date)
        {
            int digit = date.Day;
            switch (digit)
            {
                case 1:
                case 21:
                case 31:
                    return "st";
                case 2:
                case 22:
                    return "nd";
                case 3:
                case 23:
                    return "rd";
                default:
                    return "th";
            }
        }
    }
}
