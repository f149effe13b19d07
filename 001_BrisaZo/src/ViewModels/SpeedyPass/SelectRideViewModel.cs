/*
 * Lets the user choose one ride for a given pass and books it. The full ride list for the pass's
 * barcode is fetched into _allRides, and Rides is the bound, filtered copy that FilterRides
 * rebuilds after each load and each change of SearchTerm. Booking sends the pass and the chosen
 * ride to the server, then finds the matching active booking. It then sends the user to either the
 * ride waiting page or the countdown page, stacked on top of the dashboard.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Views.QueueTimes;
using BrisaZo.Views.SpeedyPass;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.SpeedyPass
{
    public class SelectRideViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds every ride from the last load. It starts empty, so filtering before a load yields
        /// no rows.
        /// </summary>
        private List<Ride> _allRides;
        private string _searchTerm;
        private ETicket _eTicket;

        public ObservableCollection<RideSelection> Rides { get; set; }
        public ICommand LoadRidesCommand { get; set; }
        public ICommand ToggleSelectedCommand { get; set; }
        public ICommand BookRideCommand { get; set; }

        public bool CanBookRide { 
            get 
            {
                return Rides.Any(x => x.IsSelected);
            } 
        }
        public string SearchTerm
        {
            get { return _searchTerm; }
            set
            {
                // An unchanged term skips the rebuild, which would otherwise discard the
                // selection.
                if (_searchTerm == value) return;
                _searchTerm = value;
                FilterRides();
            }
        }

        public SelectRideViewModel(ETicket eTicket)
        {
            _eTicket = eTicket;
            _allRides = new List<Ride>();
            Rides = new ObservableCollection<RideSelection>();
            LoadRidesCommand = new Command(ExecuteLoadRides);
            ToggleSelectedCommand = new Command(ExecuteToggleSelected);
            BookRideCommand = new Command(ExecuteBookRide);
        }

        private void ExecuteLoadRides()
        {
            RunApiCommand(async () => {
                _allRides = await ServiceClient.Shared.GetRides(_eTicket.Barcode);
                FilterRides();
            });
        }

        private void FilterRides()
        {
            // Each rebuild makes new RideSelection wrappers, so any earlier selection is lost and
            // CanBookRide is raised again.
            Rides.Clear();
            if (string.IsNullOrWhiteSpace(_searchTerm))
            {
                _allRides.ForEach(x =>
                {
                    Rides.Add(new RideSelection() { Ride = x });
                });
            }
            else
            {
                // This is a case-insensitive substring match: "loop" matches a ride named "Big
                // Loop". A blank or whitespace term shows every ride.
                _allRides.Where(x => x.Name.ToLower().Contains(_searchTerm.ToLower())).ToList().ForEach(x =>
                {
                    Rides.Add(new RideSelection() { Ride = x });
                });
            }
            OnPropertyChanged(nameof(CanBookRide));
        }

        private void ExecuteToggleSelected(object p) 
        {
            var selection = (RideSelection)p;
            // Clearing every ride first keeps at most one selected.
            Rides.ToList().ForEach(x => x.IsSelected = false);
            selection.IsSelected = true;
            OnPropertyChanged(nameof(CanBookRide));
        }

        private void ExecuteBookRide() 
        {
            // The ride is read before the API call, so changing the selection during the request
            // does not change what is booked.
            var selectedRide = Rides.Where(x => x.IsSelected).First().Ride;
            RunApiCommand(async () => 
            {
                var rideBooking = await ServiceClient.Shared.BookRide(_eTicket, selectedRide);
                // The new booking is found among the active bookings by matching its SpId to the
                // returned booking Id.
                var active = (await ServiceClient.Shared.GetActiveBooking()).Bookings?.Where(x => x.SpId == rideBooking.Id).First();
                // A null Bookings list makes active null, and the method returns without
                // navigating.
                if (active == null) return;

                // A finished queue or under one minute of queue skips the countdown.
                if(active.QueuingFinished  || active.QueueMins < 1)
                {
                    RideWaitingPage.Reference = active.StReference;
                    RideWaitingPage.SpId = active.SpId;
                    RideWaitingPage.RideBookingType = active.SpeedyPassType;
                    // The absolute route resets navigation to the dashboard, so the next page is
                    // pushed over it rather than over the selection pages.
                    await Shell.Current.GoToAsync("//DashboardPage");
                    await Shell.Current.GoToAsync("RideWaitingPage");
                }
                else
                {
                    BookingDetailsPage.ActiveBooking = active;
                    RideWaitingPage.SpId = active.SpId;
                    RideWaitingPage.RideBookingType = active.SpeedyPassType;
                    await Shell.Current.GoToAsync("//DashboardPage");
                    await Shell.Current.GoToAsync("BookingDetailsPage");
                }
            });
        }

        /// <summary>
        /// Pairs a ride with a selection flag that raises PropertyChanged only when the flag
        /// actually changes.
        /// </summary>
        public class RideSelection : INotifyPropertyChanged
        {
            public Ride Ride { get; set; }

            protected bool SetProperty<T>(ref T backingStore, T value,
                [CallerMemberName]string propertyName = "",
                System.Action onChanged = null)
            {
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
