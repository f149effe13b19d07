/*
 * Builds a date-selection page whose view model is created from a season pass passed in through a
 * static property, and loads that view model's data each time the page appears.
 */
using BrisaZo.ViewModels.SeasonPass;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.SeasonPass
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectDatePage : ContentPage
    {
        SelectDateViewModel viewModel;

        public static Models.SeasonPass SeasonPass { get; set; }

        public SelectDatePage()
        {
            BindingContext = viewModel = new SelectDateViewModel(SeasonPass);
            // Clearing after handoff means a later page created without setting the property gets
            // null, not the previous pass.
            SeasonPass = null;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including returns from other pages.
            viewModel.LoadDataCommand.Execute(null);
        }
    }
}
