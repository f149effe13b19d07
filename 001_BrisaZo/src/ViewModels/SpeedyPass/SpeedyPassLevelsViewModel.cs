/*
 * Lists Speedy Pass levels and opens ticket selection for the one tapped. Loading replaces Items
 * with the fetched levels; setting SelectedItem stores the level on SelectTicketsPage's static
 * property and navigates there.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Views.SpeedyPass;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.SpeedyPass
{
    public class SpeedyPassLevelsViewModel : BaseViewModel
    {
        public ObservableCollection<SpeedyPassLevel> Items { get; set; }
        public ICommand LoadSpeedyPassLevelsCommand { get; set; }

        public SpeedyPassLevel SelectedItem
        {
            // Always reads null, so the list keeps no highlighted row and the same level can be
            // tapped again.
            get { return null; }
            set
            {
                // Null is ignored, so a cleared selection does not navigate.
                if (value == null)
                    return;

                OnSpeedyPassLevelSelected(value);

                // Raised after navigating so the binding reads null back and clears the selection.
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public SpeedyPassLevelsViewModel()
        {
            Items = new ObservableCollection<SpeedyPassLevel>();
            LoadSpeedyPassLevelsCommand = new Command(ExecuteLoadSpeedyPassLevels);
        }

        void ExecuteLoadSpeedyPassLevels()
        {
            RunApiCommand(async () =>
            {
                var _items = await ServiceClient.Shared.GetSpeedyPassLevels();
                Items.Clear();
                _items.ForEach(x => Items.Add(x));
            });
        }

        void OnSpeedyPassLevelSelected(SpeedyPassLevel level)
        {
            SelectTicketsPage.SpeedyPassLevel = level;
            Shell.Current.GoToAsync(nameof(SelectTicketsPage));
        }
    }
}
