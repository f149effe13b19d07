/*
 * Lists the user's active bookings and the passes eligible for booking, lets the user pick one
 * pass, and routes onward. ExecuteLoadSpeedyPasses refills both collections from the server, and
 * ExecuteToggleSelected keeps at most one pass selected. The tap and book handlers hand data to
 * the next page through that page's static properties before Shell navigation. The Has, Show and
 * CanBookRide flags are computed on each read, so each change to the collections or the selection
 * is followed by explicit change notifications.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Views;
using BrisaZo.Views.QueueTimes;
using BrisaZo.Views.SpeedyPass;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.SpeedyPass
{
    public class SelectPassesViewModel : BaseViewModel
    {
        public ObservableCollection<SpeedyPassSelection> SpeedyPasses { get; set; }
        public ObservableCollection<ActiveBooking> ActiveBookings { get; set; }
        public ICommand LoadSpeedyPassesCommand { get; set; }
        public ICommand ToggleSelectedCommand { get; set; }
        public ICommand BookRideCommand { get; set; }
        public ICommand ActiveBookingTappedCommand { get; set; }
        public ICommand PurchaseSpeedyPassCommand { get; set; }
        
        /// <summary>
        /// True only when at least one pass is loaded and one is selected; the toggle keeps the
        /// selection to a single pass.
        /// </summary>
        public bool CanBookRide 
        {
            get 
            {
                if(SpeedyPasses.Count > 0)
                {
                    return SpeedyPasses.Any(x => x.IsSelected);
                }
                return false;
            }
        }
        public bool HasActiveBookings
        {
            get 
            {
                return ActiveBookings.Count > 0;
            }
        }
        public bool ShowNoPasses
        {
            get
            {
                // The empty-state message appears only when both lists are empty.
                return ActiveBookings.Count == 0 && SpeedyPasses.Count == 0;
            }
        }
        public bool HasPasses
        {
            get
            {
                return SpeedyPasses.Count > 0;
            }
        }

        public SelectPassesViewModel()
        {
            SpeedyPasses = new ObservableCollection<SpeedyPassSelection>();
            ActiveBookings = new ObservableCollection<ActiveBooking>();
            
            LoadSpeedyPassesCommand = new Command(ExecuteLoadSpeedyPasses);
            ToggleSelectedCommand = new Command(ExecuteToggleSelected);
            BookRideCommand = new Command(ExecuteBookRide);
            ActiveBookingTappedCommand = new Command(ExecuteActiveBookingTapped);
            PurchaseSpeedyPassCommand = new Command(ExecutePurchaseSpeedyPass);
        }

        private void ExecuteLoadSpeedyPasses()
        {
            RunApiCommand(async () =>
            {
                // Clearing and notifying before the awaits shows the empty state while loading and
                // drops any earlier selection.
                ActiveBookings.Clear();
                SpeedyPasses.Clear();
                OnPropertyChanged(nameof(HasPasses));
                OnPropertyChanged(nameof(ShowNoPasses));

                var activeBookings = await ServiceClient.Shared.GetActiveBooking();
                // Bookings may be null, in which case no active bookings are added.
                activeBookings.Bookings?.ForEach(x => ActiveBookings.Add(x));

                var eTickets = await ServiceClient.Shared.GetEligibleSpeedyPasses();
                // Each pass starts unselected, so CanBookRide is false right after a load.
                eTickets.ForEach(x => SpeedyPasses.Add(new SpeedyPassSelection() { ETicket = x, IsSelected = false }));

                OnPropertyChanged(nameof(CanBookRide));
                OnPropertyChanged(nameof(HasPasses));
                OnPropertyChanged(nameof(ShowNoPasses));
                OnPropertyChanged(nameof(HasActiveBookings));
            });
        }

        private void ExecuteToggleSelected(object p)
        {
            var selected = (SpeedyPassSelection)p;
            // ToList takes a snapshot, and clearing every pass first keeps the selection to one.
            SpeedyPasses.ToList().ForEach(x => x.IsSelected = false);
            
            selected.IsSelected = true;
            OnPropertyChanged(nameof(CanBookRide));
        }

        private void ExecuteBookRide()
        {
            // When CanBookRide is true, First below finds a selected pass.
            if(!CanBookRide)
            {
                return;
            }

            SelectRidePage.ETicket = SpeedyPasses.Where(x => x.IsSelected).First().ETicket;
            Shell.Current.GoToAsync("SelectRidePage");
        }

        private void ExecuteActiveBookingTapped(object p)
        {
            var ab = (ActiveBooking)p;

            // Bookings whose queuing has finished go straight to the ride waiting page; the others
            // open the countdown page.
            if(ab.QueuingFinished)
            {
                RideWaitingPage.RideBookingType = ab.SpeedyPassType;
                RideWaitingPage.SpId = ab.SpId;
                RideWaitingPage.Reference = ab.StReference;
                Shell.Current.GoToAsync("RideWaitingPage");
                return;
            }
            BookingDetailsPage.ActiveBooking = ab;
            Shell.Current.GoToAsync("BookingDetailsPage");
        }

        private void ExecutePurchaseSpeedyPass()
        {
            Shell.Current.GoToAsync("SpeedyPassLevelsPage");
        }

        /// <summary>
        /// Wraps one pass with a selection flag that notifies its bound item view when the flag
        /// changes.
        /// </summary>
        public class SpeedyPassSelection : INotifyPropertyChanged
        {
            public ETicket ETicket { get; set; }

            protected bool SetProperty<T>(ref T backingStore, T value,
                [CallerMemberName]string propertyName = "",
                System.Action onChanged = null)
            {
                // The early return on an equal value means assigning the same value raises no
                // PropertyChanged.
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;
                onChanged?.Invoke();
                OnPropertyChanged(propertyName);
                return true;
            }
            #region INotifyPropertyChanged
            public event PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                var changed = PropertyChanged;
                if (changed == null)
                    return;

                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
            private bool _isSelected;
            public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        }
    }
}
