/*
 * Xamarin.Forms page that creates its own view model as binding context and has it reload its data
 * every time the page appears.
 */
using BrisaZo.ViewModels.SeasonPass;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;

namespace BrisaZo.Views.SeasonPass
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeasonPassListPage : ContentPage
    {
        private SeasonPassListViewModel viewModel;

        public SeasonPassListPage()
        {
            // Set before InitializeComponent so the bindings it builds already find the view
            // model.
            BindingContext = viewModel = new SeasonPassListViewModel();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on each appearance, not only the first, so the data reloads whenever the page
            // is shown again.
            viewModel.LoadDataCommand.Execute(null);
        }
    }
}
