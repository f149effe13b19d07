/*
 * Shows levels from a view model it creates and binds, and reloads them through that view model's
 * load command each time the page appears.
 */
using BrisaZo.ViewModels.SpeedyPass;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.SpeedyPass
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedyPassLevelsPage : ContentPage
    {
        SpeedyPassLevelsViewModel viewModel;

        public SpeedyPassLevelsPage()
        {
            // The binding context is set before InitializeComponent, so XAML bindings bind to this
            // view model as they are created.
            this.BindingContext = viewModel = new SpeedyPassLevelsViewModel();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.LoadSpeedyPassLevelsCommand.Execute(null);
        }
    }
}
