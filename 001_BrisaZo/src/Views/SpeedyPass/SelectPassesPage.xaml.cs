/*
 * Binds the page to a new SelectPassesViewModel and runs its LoadSpeedyPassesCommand with no
 * argument every time the page appears.
 */
using BrisaZo.ViewModels.SpeedyPass;

namespace BrisaZo.Views.SpeedyPass
{
    public partial class SelectPassesPage : BaseContentPage
    {
        SelectPassesViewModel viewModel;

        public SelectPassesPage()
        {
            // Set before InitializeComponent so the XAML bindings resolve against the view model
            // when they are created.
            BindingContext = viewModel = new SelectPassesViewModel();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.LoadSpeedyPassesCommand.Execute(null);
        }
    }
}
