/*
 * Shows a countdown for one booked ride and keeps it in step with server time. The constructor
 * sets rough times from the device clock. ExecuteLoadQueueTime then fetches server times and
 * starts a one-second timer whose ticks run ExecuteUpdateTimer, which updates the remaining time,
 * progress fraction, ring colour and text. When progress reaches 1, WaitComplete asks the server
 * whether queuing has finished, then either moves on through TimerComplete or lets the ticks
 * resume. App "sleep" and "resume" messages stop the timer and reload, and loadingTries is shared
 * by the load retries and the completion retries.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Views.QueueTimes;
using BrisaZo.Views.SpeedyPass;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.SpeedyPass
{
    public class BookingDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Set while a completion check is running or done. It is volatile because timer ticks run
        /// on thread-pool threads while retries run on the main thread.
        /// </summary>
        private volatile bool waitFinished = false;
        private Timer updateTimer;
        /// <summary>
        /// Counts consecutive failed server calls. Each retry waits 1000 ms times its current
        /// value, and a successful load resets it to 0.
        /// </summary>
        private int loadingTries = 0;

        public ActiveBooking ActiveBooking { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand UpdateTimerCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand LoadQueueTimeCommand { get; set; }
        public TimeSpan TotalTime { get; set; }
        public TimeSpan TimeRemaining { get; set; }
        public double Percentage { get; set; }
        public Color ProgressRingColour { get; set; }
        public string TimeRemainingString { get; set; }
        public bool CanCancel { get; set; }
        public bool IsLoading { get; set; }
        /// <summary>
        /// MinValue means no server load has happened yet. The first load stores the server time
        /// here, and later loads measure elapsed time from it.
        /// </summary>
        public DateTime ServerStartTime { get; set; } = DateTime.MinValue;
        private bool disposed;
        private bool timeLoadedFromServer;

        public BookingDetailsViewModel(ActiveBooking activeBooking)
        {
            ActiveBooking = activeBooking;
            // These are device-clock estimates only. Ticks ignore them until a successful load
            // sets timeLoadedFromServer.
            TotalTime = activeBooking.RideDateTime - DateTime.Now;
            TimeRemaining = activeBooking.RideDateTime - DateTime.Now;
            CloseCommand = new Command(() =>
            {
                Shell.Current.GoToAsync("..");
            });
            UpdateTimerCommand = new Command(ExecuteUpdateTimer);
            CancelCommand = new Command(ExecuteCancel);
            LoadQueueTimeCommand = new Command(ExecuteLoadQueueTime);
            IsLoading = true;
            // Cancelling is offered only when SpId is positive, IsEnso is false and the type is
            // SpeedyPass.
            CanCancel = ActiveBooking.SpId > 0 && ActiveBooking.IsEnso == false && ActiveBooking.SpeedyPassType == Enums.RideBookingType.SpeedyPass;

            MessagingCenter.Instance.Subscribe<App>(this, "sleep", (s) =>
            {
                StopTimer();
            });

            // StopTimer cleared updateTimer on sleep, so this reload starts a new timer.
            // ServerStartTime is kept, so the total duration stays the same.
            MessagingCenter.Instance.Subscribe<App>(this, "resume", (s) =>
            {
                LoadQueueTimeCommand.Execute(null);
            });
        }

        ~BookingDetailsViewModel()
        {
            disposed = true;
            MessagingCenter.Instance.Unsubscribe<App>(this, "resume");
        }

        /// <summary>
        /// Called on sleep and when the page disappears; the next load starts a fresh timer.
        /// </summary>
        public void StopTimer()
        {
            updateTimer?.Stop();
            updateTimer = null;
        }

        private async void ExecuteCancel()
        {
            // Nothing is sent to the server unless the user confirms.
            var confirm = await App.Current.MainPage.DisplayAlert("Cancel", "Are you sure?", "Yes, cancel", "No");
            if (confirm == false)
            {
                return;
            }

            RunApiCommand(async () =>
            {
                await ServiceClient.Shared.CancelBooking(ActiveBooking);
                // Goes back only after the cancel call has completed.
                Shell.Current.GoToAsync("..");
            });
        }

        private async void ExecuteLoadQueueTime()
        {
            try
            {
                var details = await ServiceClient.Shared.GetBookingRideTime(ActiveBooking.Barcode);
                if (ServerStartTime == DateTime.MinValue)
                {
                    ServerStartTime = details.ServerDateTime;
                }

                var timeSpent = details.ServerDateTime - ServerStartTime;

                // This works out to RideDateTime minus ServerStartTime. Example: a first load at
                // server time 10:00 for a 10:30 ride gives a total of 30 min; a reload at 10:10
                // gives timeSpent 10 min, remaining 20 min, and the total is still 30 min.
                TotalTime = details.RideDateTime - details.ServerDateTime + timeSpent;
                TimeRemaining = details.RideDateTime - details.ServerDateTime;
                timeLoadedFromServer = true;

                // Only one timer exists at a time; a reload while a timer runs just refreshes the
                // times.
                if (updateTimer == null)
                {
                    updateTimer = new Timer(1000);
                    updateTimer.AutoReset = true;
                    updateTimer.Elapsed += (s, t) =>
                    {
                        UpdateTimerCommand.Execute(null);
                    };
                    updateTimer.Start();
                }
                IsLoading = false;
                OnPropertyChanged(nameof(IsLoading));
                loadingTries = 0;
            }
            catch
            {
                // Failures with loadingTries 0 to 5 retry after 0, 1, 2, 3, 4 and 5 seconds. The
                // seventh consecutive failure shows an error and leaves the page.
                if (loadingTries>5)
                {
                    ShowError("Unable to load queue time. Please check your connection and try again.");
                    Shell.Current.GoToAsync("..");
                    return;
                }
                // The counter goes up as the delay is computed, and the retry runs on the main
                // thread.
                Task.Run(async () => {
                    await Task.Delay(1000 * loadingTries++);
                    Device.BeginInvokeOnMainThread(()=> {
                        LoadQueueTimeCommand.Execute(null);
                    });
                });
            }
        }

        private void ExecuteUpdateTimer()
        {
            // Ticks do nothing before the first server load, and nothing while a completion check
            // holds the flag.
            if (waitFinished || timeLoadedFromServer == false) return;

            // Between server loads the countdown runs locally, one second per tick.
            TimeRemaining = TimeRemaining.Subtract(TimeSpan.FromSeconds(1));
            Percentage = (double)TotalTime.TotalMilliseconds / (double)TimeRemaining.TotalMilliseconds;
            var spent = TotalTime - TimeRemaining;
            // This is the fraction of the total already spent. Example: a 30 min total with 20 min
            // remaining gives 10/30, about 0.33.
            Percentage = spent.TotalMilliseconds / TotalTime.TotalMilliseconds;
            // Over an hour shows hours, for example 1:05:00; otherwise only minutes and seconds,
            // for example 45:10.
            if (TimeRemaining.TotalMinutes > 60)
            {
                TimeRemainingString = TimeRemaining.ToString(@"h\:mm\:ss");
            }
            else
            {
                TimeRemainingString = TimeRemaining.ToString(@"mm\:ss");
            }

            // The checks run in order, so the last threshold passed wins: above 0 is red, above
            // 0.25 orange, above 0.75 lime green. Exactly 0 keeps the previous colour, and the
            // 0.33 example ends up orange.
            if (Percentage > 0)
            {
                ProgressRingColour = Color.Red;
            }

            if (Percentage > 0.25)
            {
                ProgressRingColour = Color.Orange;
            }

            if (Percentage > 0.75)
            {
                ProgressRingColour = Color.LimeGreen;
            }

            OnPropertyChanged(nameof(Percentage));
            OnPropertyChanged(nameof(TimeRemainingString));
            OnPropertyChanged(nameof(ProgressRingColour));

            // If the server says queuing is not finished, the flag is cleared while Percentage
            // stays at or above 1. The next tick then checks again, so the server is polled once
            // per second until it confirms.
            if (Percentage >= 1)
            {
                WaitComplete();
            }
        }

        private async void WaitComplete()
        {
            // Set before the await so ticks arriving meanwhile return early instead of starting
            // more checks.
            waitFinished = true;

            var queueFinished = false;
            try
            {
                var details = await ServiceClient.Shared.GetBookingRideTime(ActiveBooking.Barcode);
                if (details.QueuingFinished)
                {
                    queueFinished = true;
                    TimerComplete();
                }
            }
            catch
            {
                IsLoading = true;
                OnPropertyChanged(nameof(IsLoading));
                // This shares loadingTries and its backoff with ExecuteLoadQueueTime, so failures
                // of either method since the last successful load count toward the same limit.
                if (loadingTries > 5)
                {
                    ShowError("Unable to load queue time. Please check your connection and try again.");
                    Shell.Current.GoToAsync("..");
                    return;
                }
                Task.Run(async () => {
                    await Task.Delay(1000 * loadingTries++);
                    Device.BeginInvokeOnMainThread(() => {
                        WaitComplete();
                    });
                });
                // The flag stays set, so ticks wait for this retry.
                return;
            }

            if (queueFinished == false)
            {
                waitFinished = false;
            }
        }

        private void TimerComplete()
        {
            // Stops the timer and navigates once the server has confirmed that queuing has finished.
            StopTimer();
            // Static properties carry the booking's reference, id and type to RideWaitingPage.
            // They are set before the relative route replaces this page with that one.
            Device.BeginInvokeOnMainThread(async () =>
            {
                RideWaitingPage.Reference = ActiveBooking.StReference;
                RideWaitingPage.SpId = ActiveBooking.SpId;
                RideWaitingPage.RideBookingType = ActiveBooking.SpeedyPassType;
                await Shell.Current.GoToAsync("../RideWaitingPage");
            });
        }
    }
}
