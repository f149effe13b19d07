/*
 * Lists the open dates of one season pass and books a visit on a tapped date. Loading fetches the
 * dates for the pass given at construction and refills Dates on the main thread. Selecting a date
 * skips locked or full ones, asks for confirmation, books through the service, then returns to the
 * dashboard and shows a completion alert.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Views.SeasonPass;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.SeasonPass
{
    public class SelectDateViewModel : BaseViewModel
    {
        public Models.SeasonPass SeasonPass { get; set; }
        public ObservableCollection<SeasonPassDate> Dates { get; set; }
        public ICommand LoadDataCommand { get; set; }
        public ICommand SelectDateCommand { get; set; }

        public SelectDateViewModel(Models.SeasonPass seasonPass)
        {
            SeasonPass = seasonPass;
            Dates = new ObservableCollection<SeasonPassDate>();
            LoadDataCommand = new Command(ExecuteLoadData);
            SelectDateCommand = new Command(ExecuteSelectDate);
        }

        void ExecuteLoadData()
        {
            RunApiCommand(async () =>
            {
                var response = await ServiceClient.Shared.GetSeasonPassDates(SeasonPass);

                // Update the UI on the main thread
                Device.BeginInvokeOnMainThread(() =>
                {
                    Dates.Clear();
                    response.ForEach(x => Dates.Add(x));
                });
            });
        }

        async void ExecuteSelectDate(object p)
        {
            SeasonPassDate spd = (SeasonPassDate)p;
            // Locked or full dates are ignored silently, with no alert and no request.
            if(spd.IsLocked || spd.IsAtCapacity)
            {
                return;
            }

            // DisplayAlert returns true only for the "Yes, book" button, so cancelling ends here
            // without a request.
            if(!await App.Current.MainPage.DisplayAlert("Book visit", $"Would you like to book a visit on {spd.OpenDateString}?", "Yes, book", "Cancel"))
            {
                return;
            }

            RunApiCommand(async () =>
            {
                await ServiceClient.Shared.BookSeasonPassVisit(SeasonPass, spd);

                // The navigation and alert run on the main thread; the route starts with "//", so
                // it is an absolute Shell route that replaces the booking pages, and the alert is
                // shown once the dashboard is reached.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Shell.Current.GoToAsync("//DashboardPage");
                    App.Current.MainPage.DisplayAlert("Booking complete",
                                                  "You Season Pass eTicket is being generated, please allow up to 5 minutes for this to appear in your eTicket wallet." + 
                                                  "\n\neTickets will be displayed for your next available visit date.",
                                                      "Ok");
                });
            });
        }
    }
}
