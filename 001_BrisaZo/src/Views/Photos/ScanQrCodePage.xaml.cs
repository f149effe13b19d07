/*
 * Shows a page that creates its view model once and binds its markup to it.
 */
using BrisaZo.ViewModels.Photos;
using Xamarin.Forms;


namespace BrisaZo.Views.Photos
{
    public partial class ScanQrCodePage : ContentPage
    {
        ScanQrCodeViewModel viewModel;

        public ScanQrCodePage()
        {
            InitializeComponent();

            // The chained assignment keeps the binding context and the field on one shared
            // instance.
            BindingContext = viewModel = new ScanQrCodeViewModel();
        }
    }
}
