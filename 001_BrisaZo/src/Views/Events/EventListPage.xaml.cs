/*
 * Page that makes its own event list view model its binding context and runs the view model's
 * load-events command each time the page appears.
 */
using BrisaZo.ViewModels.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventListPage : BaseContentPage
    {
        private EventListViewModel viewModel;

        public EventListPage()
        {
            BindingContext = viewModel = new EventListViewModel();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, so events reload when the user navigates back, not
            // only when the page is first built.
            viewModel.LoadEventsCommand.Execute(null);
        }
    }
}
