/*
 * Builds a photos dashboard page bound to its own view model, and reruns account setup each time
 * the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrisaZo.ViewModels.Photos;

namespace BrisaZo.Views.Photos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotosDashboardPage : ContentPage
    {
        PhotosDashboardViewModel viewModel;

        public PhotosDashboardPage()
        {
            // Held in a field so OnAppearing can reach it, and set as binding context before the
            // XAML loads.
            BindingContext = viewModel = new PhotosDashboardViewModel();
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including each return to the page, not only the first.
            viewModel.SetupAccountCommand.Execute(null);
        }
    }
}
