/*
 * Creates its own notification view model as the binding context and asks it to load notifications
 * whenever the page appears.
 */
using BrisaZo.ViewModels.Notifications;
using Xamarin.Forms;

namespace BrisaZo.Views.Notifications
{
    public partial class NotificationListPage : ContentPage
    {
        NotificationListViewModel viewModel;
        public NotificationListPage()
        {
            this.BindingContext = viewModel = new NotificationListViewModel();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, not just the first, so coming back to the page
            // triggers another load.
            viewModel.LoadNotificationCommand.Execute(null);
        }
    }
}
