using System.Windows.Input;
using BrisaZo.Auth;
using BrisaZo.Communications;
using Xamarin.Forms;

namespace BrisaZo.ViewModels
{
    /// <summary>
    /// The Home tab: one entry per feature. Season pass and Photos show only when the server says
    /// they apply, and Notifications carries the unread count.
    /// </summary>
    public class DashboardViewModel : BaseViewModel
    {
        public bool HasSeasonPass { get; set; }
        public bool ShowPhotos { get; set; }
        public int UnreadCount { get; set; }
        public string NotificationsText => UnreadCount > 0 ? $"Notifications ({UnreadCount})" : "Notifications";

        public ICommand LoadCommand { get; set; }

        /// <summary>
        /// Opens the route given as the parameter, for example "WalletHomePage".
        /// </summary>
        public ICommand OpenCommand { get; set; }

        public DashboardViewModel()
        {
            LoadCommand = new Command(ExecuteLoad);
            OpenCommand = new Command(p =>
            {
                Shell.Current.GoToAsync((string)p);
            });
        }

        private void ExecuteLoad()
        {
            // The tab can appear before login; nothing is asked of the server then.
            if (!AuthService.Shared.IsLoggedIn)
            {
                return;
            }

            RunApiCommand(async () =>
            {
                HasSeasonPass = (await ServiceClient.Shared.CheckSeasonPasses()).HasSeasonPass;
                ShowPhotos = (await ServiceClient.Shared.GetVersionRequirements()).PomvomStatus;
                UnreadCount = (await ServiceClient.Shared.GetUnreadCount()).UnreadCount;

                OnPropertyChanged(nameof(HasSeasonPass));
                OnPropertyChanged(nameof(ShowPhotos));
                OnPropertyChanged(nameof(UnreadCount));
                OnPropertyChanged(nameof(NotificationsText));
            });
        }
    }
}
