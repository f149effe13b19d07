/*
 * Shows a page bound to a view model it creates itself, and asks that view model to load
 * attractions whenever the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.Photos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectAttractionPage : ContentPage
    {
		private ViewModels.Photos.SelectAttractionViewModel viewModel;

		public SelectAttractionPage()
        {
			BindingContext = viewModel = new ViewModels.Photos.SelectAttractionViewModel ();
            InitializeComponent();
        }

		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			// This runs on every appearance, so coming back to the page loads the attractions
			// again.
			viewModel.LoadAttractionsCommand.Execute (null);
		}

    }
}
