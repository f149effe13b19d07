/*
 * Turns an Enso booking tap into navigation: the book command picks a booking type from its
 * parameter, stores it and the queue time on RideBookingPage's static properties, then opens that
 * page.
 */
using System.Windows.Input;
using BrisaZo.Models;
using BrisaZo.Views.QueueTimes;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.QueueTimes
{
    public class EnsoBookingViewModel : BaseViewModel
    {
        public QueueTime QueueTime { get; set; }

        public ICommand BookCommand { get; set; }

        public EnsoBookingViewModel(QueueTime queueTime)
        {
            QueueTime = queueTime;

            BookCommand = new Command(ExecuteBook);
        }

        void ExecuteBook(object p)
        {
            // Only the string "vip" selects EnsoVip; any other value, null included, gives Enso.
            RideBookingPage.RideBookingType = (string)p == "vip" ? BrisaZo.Enums.RideBookingType.EnsoVip : BrisaZo.Enums.RideBookingType.Enso;
            RideBookingPage.QueueTime = QueueTime;
            Shell.Current.GoToAsync(nameof(RideBookingPage));
        }
    }
}
