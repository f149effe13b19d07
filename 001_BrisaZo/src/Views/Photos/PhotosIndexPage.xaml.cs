/*
 * Page that binds to its own view model and has it load photos each time the page appears.
 */
using BrisaZo.ViewModels.Photos;
using Xamarin.Forms;

namespace BrisaZo.Views.Photos
{
    public partial class PhotosIndexPage : ContentPage
    {
        PhotosIndexViewModel viewModel;

        public PhotosIndexPage()
        {
            // Set before InitializeComponent, so bindings built from the XAML see this view model
            // from the start.
            BindingContext = viewModel = new PhotosIndexViewModel();
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.LoadPhotosCommand.Execute(null);
        }
    }
}
