/*
 * Lists attractions so the user can pick one before typing a code by hand. The list is fetched
 * once into _allRides, and FilterRides rebuilds the bound Attractions collection from it whenever
 * the search term changes. Selection is single: toggling a row clears every other row.
 * ExecuteSelectRide hands the chosen attraction to EnterCodePage through that page's static
 * Attraction property before navigating there.
 */
using BrisaZo.Communications;
using BrisaZo.Communications.Responses;
using BrisaZo.Models;
using BrisaZo.Models.PomVom;
using BrisaZo.Views.Photos;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Photos
{
    public class SelectAttractionViewModel : BaseViewModel
    {
        List<Attraction> _allRides;
        string _searchTerm;

        /// <summary>
        /// Bound, filtered view of _allRides. Each rebuild creates new RideSelection objects, so
        /// filtering drops any existing selection.
        /// </summary>
        public ObservableRangeCollection<RideSelection> Attractions { get; set; }
        public ICommand LoadAttractionsCommand { get; set; }
        public ICommand ToggleSelectedCommand { get; set; }
        public ICommand SelectRideCommand { get; set; }

        public bool RideSelected
        {
            get
            {
                // True when at least one row is selected. Its change notification is raised only
                // by ExecuteToggleSelected.
                return Attractions.Any(x => x.IsSelected);
            }
        }

        public string SearchTerm
        {
            get
            {
                return _searchTerm;
            }
            set
            {
                // An unchanged value skips rebuilding the list.
                if (_searchTerm == value)
                {
                    return;
                }
                _searchTerm = value;
                FilterRides();
            }
        }


        public SelectAttractionViewModel()
        {
            _allRides = new List<Attraction>();
            Attractions = new ObservableRangeCollection<RideSelection>();
            LoadAttractionsCommand = new Command(ExecuteLoadAttractions);
            ToggleSelectedCommand = new Command(ExecuteToggleSelected);
            SelectRideCommand = new Command(ExecuteSelectRide);
        }

        void FilterRides()
        {
            Attractions.Clear();
            // A blank or whitespace-only term shows every ride. Otherwise a ride matches when its
            // name contains the term, ignoring case, so "coast" matches "Roller Coaster".
            if (string.IsNullOrWhiteSpace(_searchTerm))
            {
                _allRides.ForEach(x => Attractions.Add(new RideSelection() { Ride = x }));
            }
            else
            {
                _allRides.Where(x => x.Name.ToLower().Contains(_searchTerm.ToLower())).ToList().ForEach(x => Attractions.Add(new RideSelection() { Ride = x}));
            }
        }

        void ExecuteLoadAttractions()
        {
            // Rides are fetched once per view model. An empty response leaves the cache empty,
            // which allows another attempt.
            if (_allRides.Count > 0)
            {
                return;
            }

            RunApiCommand(async () =>
            {
                var index = await ServiceClient.Shared.GetPomvomRideList();
                _allRides.AddRange(index.AttractionCodes);
                FilterRides();
            }, showBusyDialog: false);
        }

        void ExecuteToggleSelected(object p)
        {
            var item = (RideSelection)p;
            // Clears every row first so at most one is selected. The toggled row is then selected
            // even if it already was.
            Attractions.ToList().ForEach(x => x.IsSelected = false);
            item.IsSelected = true;
            OnPropertyChanged(nameof(RideSelected));
        }

        void ExecuteSelectRide()
        {
            if (!RideSelected)
            {
                return;
            }
            // The RideSelected check above ensures that First finds a row here.
            EnterCodePage.Attraction = Attractions.Where(x => x.IsSelected).First().Ride;
            Shell.Current.GoToAsync("EnterCodePage");
        }

        public class RideSelection : INotifyPropertyChanged
        {
            bool _isSelected;

            public Attraction Ride { get; set; }
            public bool IsSelected
            {
                get
                {
                    return _isSelected;
                }
                set
                {
                    SetProperty(ref _isSelected, value);
                }
            }

            /// <summary>
            /// Returns false and raises no event when the value is unchanged, so setting the same
            /// value again stays silent.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;
                onChanged?.Invoke();
                OnPropertyChanged(propertyName);
                return true;
            }

            public event PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                // Copies the delegate to a local, so an unsubscribe between the null check and the
                // call cannot cause a null invocation.
                var changed = PropertyChanged;
                if (changed == null)
                    return;

                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
