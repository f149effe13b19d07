/*
 * Lets the user pick tickets for one ride, pay for a booking of the given type, and then routes
 * them to the new booking. The constructor picks an IRideBooking and purchase type for the booking
 * type. ExecuteLoadEticketItems fills BookableItems from that booking's ticket groups and items,
 * and ExecuteToggleSelected enforces which entries may be selected together. ExecuteBookRide
 * checks the chosen barcodes, starts payment and waits for the result. On Android that result
 * comes through App.Current.OnNewIntent after the browser opens; elsewhere it comes through
 * PurchasePage events. The _isPurchasing flag and those subscriptions are shared state: failures
 * reset them and ClearPurchaseEvents unhooks them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Communications.Requests;
using BrisaZo.Communications.Responses;
using BrisaZo.Enums;
using BrisaZo.Interfaces;
using BrisaZo.Models;
using BrisaZo.Services;
using BrisaZo.Views;
using BrisaZo.Views.QueueTimes;
using BrisaZo.Views.SpeedyPass;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.QueueTimes
{
    public class RideBookingViewModel : BaseViewModel
    {
        private RideBookingType RideBookingType;
        private IRideBooking rideBooking;

        public string BookingType { get; set; }
        public QueueTime QueueTime { get; set; }

        public ObservableCollection<BookableItem> BookableItems { get; set; }

        /// <summary>
        /// CanBookRide is computed from the selection, so every selection change below is followed
        /// by an explicit CanBookRide notification. An empty list gives false.
        /// </summary>
        public bool CanBookRide
        {
            get
            {
                if (BookableItems.Count > 0)
                {
                    return BookableItems.Any(x => x.IsSelected);
                }

                return false;
            }
        }

        private PurchaseType purchaseType;
        /// <summary>
        /// True while a payment is in progress; it is read and written under lock(this).
        /// </summary>
        private bool _isPurchasing;

        public ICommand LoadEticketItemsCommand { get; set; }
        public ICommand ToggleSelectedCommand { get; set; }
        public ICommand BookRideCommand { get; set; }

        public RideBookingViewModel(RideBookingType rideBookingType, QueueTime queueTime)
        {
            QueueTime = queueTime;
            RideBookingType = rideBookingType;

            BookableItems = new ObservableCollection<BookableItem>();

            BookRideCommand = new Command(ExecuteBookRide);
            LoadEticketItemsCommand = new Command(ExecuteLoadEticketItems);
            ToggleSelectedCommand = new Command(ExecuteToggleSelected);

            // Only Enso, EnsoVip and SpeedyOne are handled. Any other type leaves BookingType and
            // rideBooking null and purchaseType at its default.
            switch (RideBookingType)
            {
                case RideBookingType.Enso:
                    BookingType = "ENSO";
                    purchaseType = PurchaseType.Enso;
                    rideBooking = new EnsoRideBooking();
                    break;
                case RideBookingType.EnsoVip:
                    BookingType = "ENSO VIP";
                    purchaseType = PurchaseType.EnsoVip;
                    rideBooking = new EnsoVipRideBooking();
                    break;
                case RideBookingType.SpeedyOne:
                    BookingType = "Speedy One";
                    purchaseType = PurchaseType.SpeedyOne;
                    rideBooking = new SpeedyOneRideBooking();
                    break;
            }
        }

        ~RideBookingViewModel()
        {
            ClearPurchaseEvents();
        }

        void ExecuteLoadEticketItems()
        {
            RunApiCommand(async () =>
            {
                TicketResponse response = await rideBooking.GetTicketItems();

                // Clearing first makes repeated loads replace the list. Groups are added before
                // single items, all unselected. A null response or null list adds nothing.
                BookableItems.Clear();
                response?.Groups?.ForEach(x =>
                {
                    BookableItems.Add(new BookableItem { TicketGroup = x, IsSelected = false });
                });

                response?.Items?.ForEach(x =>
                {
                    BookableItems.Add(new BookableItem { TicketItem = x, IsSelected = false });
                });

                OnPropertyChanged("CanBookRide");
            }, showBusyDialog: false);
        }

        void ExecuteToggleSelected(object p)
        {
            var selection = (BookableItem)p;

            // Tapping an entry that is already selected only deselects it.
            if (selection.IsSelected)
            {
                selection.IsSelected = false;
                OnPropertyChanged("CanBookRide");
                return;
            }

            // A group is exclusive: choosing it clears every other selection.
            if (selection.IsGroup)
            {
                BookableItems.ToList().ForEach(x => x.IsSelected = false);
                selection.IsSelected = true;
                OnPropertyChanged("CanBookRide");
                return;
            }

            // Single items combine only when no group is selected and they share the same
            // SpeedyPass description. With A and B described "X" and C described "Y", picking A
            // then B keeps both, while picking C afterwards clears A and B and selects only C.
            var anySelectedGroup = BookableItems.Any(x => x.IsSelected && x.IsGroup);
            var anySelected = BookableItems.Any(x => x.IsSelected && !x.IsGroup && x.TicketItem.SpeedyPass?.Description != selection.TicketItem.SpeedyPass?.Description);
            
            if (anySelectedGroup == true || anySelected)
            {
                BookableItems.ToList().ForEach(x => x.IsSelected = false);
            }
                
            selection.IsSelected = true;
            OnPropertyChanged("CanBookRide");
        }

        void ExecuteBookRide()
        {
            // Guards against a double tap starting two payments; the flag is cleared on failure
            // here, when the Android return link arrives or when the payment page reports failure.
            lock (this)
            {
                if (_isPurchasing)
                {
                    return;
                }
                _isPurchasing = true;
            }
            
            RunApiCommand(async () =>
            {
                try
                {
                    // create a list of chosen bookable items
                    var chosen = BookableItems.Where(x => x.IsSelected).Select(x => x.Barcode).ToList();

                    var checkResponse = await rideBooking.CheckTickets(QueueTime.RideId, chosen);

                    // get payment url
                    var payResponse = await ServiceClient.Shared.StartPayment(QueueTime.RideId, checkResponse.Barcode, purchaseType);

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // The handler is hooked before the browser opens so that the return link
                        // cannot arrive before anything is listening.
                        App.Current.OnNewIntent += Current_OnNewIntent;
                        await Browser.OpenAsync(payResponse.PaymentUrl);
                    }
                    else
                    {
                        // Other platforms show the payment page in the app. The URL is passed
                        // through a static property, and this view model listens to the page's
                        // completion and failure events.
                        PurchasePage.PurchaseUrl = payResponse.PaymentUrl;
                        PurchasePage.OnPurchaseComplete += PurchasePage_OnPurchaseComplete;
                        PurchasePage.OnPurchaseFailed += PurchasePage_OnPurchaseFailed;
                        await Shell.Current.GoToAsync(nameof(PurchasePage));
                    }

                }
                catch
                {
                    // On any failure the flag is cleared and the handlers are unhooked so the user
                    // can try again. The exception is then rethrown to RunApiCommand.
                    lock (this)
                    {
                        _isPurchasing = false;
                    }

                    ClearPurchaseEvents();
                    throw;
                }
            }, showBusyDialog: false);
        }

        void Current_OnNewIntent(string url)
        {
            // Only links with the app's own scheme are handled, and each of them ends the purchase
            // in progress. Paths that end in neither /success nor /failure do nothing further.
            if (url.StartsWith("bpbapp://"))
            {
                lock (this)
                {
                    _isPurchasing = false;
                }

                var components = url.Split(new[] { '?' });

                if (components[0].EndsWith("/success"))
                {
                    var parts = HttpUtility.ParseQueryString(components[1]);
                    long spId = 0;
                    
                    if (parts["spId"] != null)
                    {
                        spId = long.Parse(parts["spId"]);
                    }
                    
                    PurchasePage_OnPurchaseComplete(parts["type"], parts["next"], spId);
                }
                else if (components[0].EndsWith("/failure"))
                {
                    PurchasePage_OnPurchaseFailed();
                }
            }
        }

        void ClearPurchaseEvents()
        {
            PurchasePage.OnPurchaseComplete -= PurchasePage_OnPurchaseComplete;
            PurchasePage.OnPurchaseFailed -= PurchasePage_OnPurchaseFailed;
            App.Current.OnNewIntent -= Current_OnNewIntent;
        }
        
        void PurchasePage_OnPurchaseFailed()
        {
            lock (this)
            {
                _isPurchasing = false;
            }

            ClearPurchaseEvents();
        }

        async void PurchasePage_OnPurchaseComplete(string type, string next, long spId)
        {
            // Unhooking first stops a later return link or page event from running this handler
            // again for this view model.
            ClearPurchaseEvents();
            
            try
            {
                var response = await ServiceClient.Shared.GetActiveBooking();
                // First throws when no booking has this spId, and a null Bookings list leaves
                // activeBooking null. Both cases end in the catch below.
                var activeBooking = response.Bookings?.Where(x => x.SpId == spId).First();
                // A null Bookings list gives null here, which the == true test treats as false.
                var moreThan1 = response.Bookings?.Count() > 1;

                // With several bookings, go to the dashboard and then open the pass selection;
                // with one booking, go only to the dashboard.
                if (moreThan1 == true)
                {
                    await Shell.Current.GoToAsync("//DashboardPage");
                    await Shell.Current.GoToAsync(nameof(SelectPassesPage));
                }
                else
                {
                    await Shell.Current.GoToAsync("//DashboardPage");
                }

                // A booking whose queuing has finished opens the waiting page; otherwise its
                // details page opens. Each page's inputs are set through static properties before
                // navigating.
                if (activeBooking.QueuingFinished)
                {
                    RideWaitingPage.RideBookingType = activeBooking.SpeedyPassType;
                    RideWaitingPage.SpId = activeBooking.SpId;
                    RideWaitingPage.Reference = activeBooking.StReference;
                    Shell.Current.GoToAsync(nameof(RideWaitingPage));
                }
                else
                {
                    BookingDetailsPage.ActiveBooking = activeBooking;
                    Shell.Current.GoToAsync(nameof(BookingDetailsPage));
                }
            }
            catch
            {
                // Any failure here, including a missing booking, shows this message and opens the
                // pass selection.
                ShowError("An error occurred while loading your booking. Your purchase was still successful and your booking is made.");
                Shell.Current.GoToAsync(nameof(SelectPassesPage));
            }
        }
        
        /// <summary>
        /// One selectable row that wraps either a ticket item or a ticket group; IsGroup is true
        /// only when the group is set. Barcode and FullName take the item's value first and fall
        /// back to the group's.
        /// </summary>
        public class BookableItem : System.ComponentModel.INotifyPropertyChanged
        {

            bool _isSelected;

            public TicketItem TicketItem { get; set; }
            public TicketGroup TicketGroup { get; set; }

            public bool IsGroup
            {
                get
                {
                    return TicketGroup != null;
                }
            }

            public string Barcode
            {
                get
                {
                    return TicketItem?.Barcode ?? TicketGroup?.Barcode;
                }
            }

            public string FullName
            {
                get
                {
                    return TicketItem?.FullName ?? TicketGroup?.FullName;
                }
            }

            public bool IsSelected
            {
                get { return _isSelected; }
                set { SetProperty(ref _isSelected, value); }
            }

            #region INotifyPropertyChanged

            /// <summary>
            /// Assigns and notifies only when the value actually differs, and returns whether it
            /// changed.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", Action onChanged = null)
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;

                onChanged?.Invoke();

                OnPropertyChanged(propertyName);
                return true;
            }

            #endregion


            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                var changed = PropertyChanged;
                if (changed == null)
                    return;

                changed.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));                
            }
        }
    }
}
