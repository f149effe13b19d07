/*
 * Backs the details screen of one queue time with two booking commands; each stores the queue time
 * on the target page's static properties before navigating to that page by its class name, and
 * Speedy One also stores its booking type there.
 */
using System.Windows.Input;
using BrisaZo.Models;
using BrisaZo.Views.QueueTimes;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.QueueTimes
{
    public class QueueTimeDetailsViewModel : BaseViewModel
    {
        public QueueTime QueueTime { get; set; }
        public ICommand BookEnsoCommand { get; set; }
        public ICommand BookSpeedyOneCommand { get; set; }

        public QueueTimeDetailsViewModel(QueueTime queueTime)
        {
            QueueTime = queueTime;

            BookEnsoCommand = new Command(ExecuteBookEnso);
            BookSpeedyOneCommand = new Command(ExecuteBookSpeedyOne);
        }

        void ExecuteBookEnso()
        {
            EnsoBookingPage.QueueTime = QueueTime;
            Shell.Current.GoToAsync(nameof(EnsoBookingPage));
        }

        void ExecuteBookSpeedyOne()
        {
            // Speedy One needs no further choice, so it goes straight to RideBookingPage, while
            // Enso first goes to EnsoBookingPage to pick the type.
            RideBookingPage.RideBookingType = BrisaZo.Enums.RideBookingType.SpeedyOne;
            RideBookingPage.QueueTime = QueueTime;
            Shell.Current.GoToAsync(nameof(RideBookingPage));
        }
    }
}
