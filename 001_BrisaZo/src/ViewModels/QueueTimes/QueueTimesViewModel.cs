/*
 * Lists queue times for all rides, filtered by a search term, and keeps them current. The load
 * command fetches the full list into _allQueueTimes, and FilterRides rebuilds the bound QueueTimes
 * collection from it whenever the list or the search term changes. A "queues_updated" message from
 * NotificationClient triggers a refetch whose minutes are copied into the existing objects rather
 * than replacing the list. The row commands hand the tapped queue time to a details or booking
 * page through static properties and navigate there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Notifications;
using BrisaZo.Views.QueueTimes;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.QueueTimes
{
    public class QueueTimesViewModel : BaseViewModel
    {
        /// <summary>
        /// Full unfiltered list from the last load; QueueTimes holds only the rows that match the
        /// search, sharing the same objects.
        /// </summary>
        List<QueueTime> _allQueueTimes = new List<QueueTime>();
        string _searchTerm;

        public ObservableCollection<QueueTime> QueueTimes { get; set; }
        public ICommand LoadQueueTimesCommand { get; set; }
        public ICommand SelectRideCommand { get; set; }
        public ICommand BookEnsoCommand { get; set; }
        public ICommand BookSpeedyOneCommand { get; set; }
        public string SearchTerm 
        {
            get { return _searchTerm; } 
            set 
            {
                // Setting the same term again skips a needless rebuild of the shown list.
                if (_searchTerm == value)
                    return;

                _searchTerm = value;
                FilterRides();
            }
        }

        public QueueTimesViewModel()
        {
            QueueTimes = new ObservableCollection<QueueTime>();
            LoadQueueTimesCommand = new Command(ExecuteLoadQueueTimes);
            SelectRideCommand = new Command(ExecuteSelectRide);
            BookEnsoCommand = new Command(ExecuteBookEnso);
            BookSpeedyOneCommand = new Command(ExecuteBookSpeedyOne);

            // Subscribes per instance; the finalizer removes the subscription under the same
            // message name.
            MessagingCenter.Instance.Subscribe<NotificationClient>(this, "queues_updated", s => UpdateQueueTimes());
        }

        ~QueueTimesViewModel()
        {
            MessagingCenter.Instance.Unsubscribe<NotificationClient>(this, "queues_updated");
        }

        void ExecuteLoadQueueTimes()
        {
            RunApiCommand(async () =>
            {
                _allQueueTimes = await ServiceClient.Shared.GetQueueTimes();
                FilterRides();
            });
        }

        async void UpdateQueueTimes()
        {
            try
            {
                List<QueueTime> queueTimes = await ServiceClient.Shared.GetQueueTimes();
                queueTimes.ForEach(x =>
                {
                    // Matches by Id; queue times that were not in the last load are ignored until
                    // the next full load.
                    QueueTime queueTime = _allQueueTimes.Where(y => y.Id == x.Id).FirstOrDefault();
                    if (queueTime != null)
                    {
                        if (queueTime.QueueTimeMinutes != x.QueueTimeMinutes)
                        {
                            // The object is shared with QueueTimes, so this also updates the data
                            // of the shown row.
                            queueTime.QueueTimeMinutes = x.QueueTimeMinutes;
                            QueueTime shownItem = this.QueueTimes.Where(y => y.Id == x.Id).FirstOrDefault();
                            if (shownItem != null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // A search since then may have taken the row out of the list.
                                    int index = this.QueueTimes.IndexOf(shownItem);
                                    if (index >= 0)
                                    {
                                        // Removing and reinserting at the same index makes the
                                        // ObservableCollection raise change notifications for that
                                        // position, so a bound list redraws the row with its new
                                        // minutes.
                                        this.QueueTimes.Remove(shownItem);
                                        this.QueueTimes.Insert(index, shownItem);
                                    }
                                });
                            }
                        }
                    }
                });

                OnPropertyChanged("QueueTimes");
            }
            catch
            {
                // don't mind
            }
        }

        void FilterRides()
        {
            QueueTimes.Clear();

            if (string.IsNullOrWhiteSpace(_searchTerm))
            {
                // Sorts by Order ascending; a null, empty or whitespace-only term shows every
                // ride.
                _allQueueTimes.OrderBy(x => x.Order).ToList().ForEach(x => QueueTimes.Add(x));
            }
            else
            {
                // Case-insensitive substring match on the ride name, for example the term "ER"
                // matches a ride named "Tower".
                _allQueueTimes.Where(x => x.Ride.ToLower().Contains(_searchTerm.ToLower())).OrderBy(x => x.Order).ToList().ForEach(x => QueueTimes.Add(x));
            }
        }

        void ExecuteSelectRide(object p)
        {
            QueueTimeDetailsPage.QueueTime = (QueueTime)p;
            Shell.Current.GoToAsync(nameof(QueueTimeDetailsPage));
        }

        void ExecuteBookEnso(object p)
        {
            EnsoBookingPage.QueueTime = (QueueTime)p;
            Shell.Current.GoToAsync(nameof(EnsoBookingPage));
        }

        void ExecuteBookSpeedyOne(object p)
        {
            QueueTime queueTime = (QueueTime)p;
            RideBookingPage.RideBookingType = BrisaZo.Enums.RideBookingType.SpeedyOne;
            RideBookingPage.QueueTime = queueTime;
            Shell.Current.GoToAsync(nameof(RideBookingPage));
        }
    }
}
