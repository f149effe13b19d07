using BrisaZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : BaseContentPage
    {
        private DashboardViewModel viewModel;

        public DashboardPage()
        {
            BindingContext = viewModel = new DashboardViewModel();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads on every appearance, so the entries and the unread count stay current.
            viewModel.LoadCommand.Execute(null);
        }
    }
}
