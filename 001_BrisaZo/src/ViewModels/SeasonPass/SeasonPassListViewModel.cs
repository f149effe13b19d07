/*
 * Shows the available season passes and opens the date picker for the chosen one. Loading fetches
 * the passes and replaces the collection's contents on the main thread; selecting stores the pass
 * on SelectDatePage's static property before navigating, which is how that page receives it.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Views.SeasonPass;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.SeasonPass
{
    public class SeasonPassListViewModel : BaseViewModel
    {
        public ObservableCollection<Models.SeasonPass> SeasonPasses { get; set; }
        public ICommand LoadDataCommand { get; set; }
        public ICommand SelectPassCommand { get; set; }

        public SeasonPassListViewModel()
        {
            SeasonPasses = new ObservableCollection<Models.SeasonPass>();
            LoadDataCommand = new Command(ExecuteLoadData);
            SelectPassCommand = new Command(ExecuteSelectPass);
        }

        void ExecuteLoadData()
        {
            RunApiCommand(async () =>
            {
                var response = await ServiceClient.Shared.GetSeasonPasses();

                // Update the UI on the main thread
                Device.BeginInvokeOnMainThread(() =>
                {
                    SeasonPasses.Clear();
                    response.ForEach(x => SeasonPasses.Add(x));
                });
            });
        }

        void ExecuteSelectPass(object p)
        {
            // A non-null parameter of any other type makes this cast throw.
            SelectDatePage.SeasonPass = (Models.SeasonPass)p;
            Shell.Current.GoToAsync(nameof(SelectDatePage));
        }
    }
}
