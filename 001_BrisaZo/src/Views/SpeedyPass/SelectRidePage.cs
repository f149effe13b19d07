/*
 * Shows rides for an e-ticket: the constructor hands the static ETicket to a new view model, and
 * each appearance asks that view model to load rides.
 */
using BrisaZo.Models;
using BrisaZo.ViewModels.SpeedyPass;
using Xamarin.Forms;

namespace BrisaZo.Views.SpeedyPass
{
    public partial class SelectRidePage : BaseContentPage
    {
        SelectRideViewModel viewModel;

        /// <summary>
        /// Must be set before the page is constructed, because the constructor reads it only once.
        /// </summary>
        public static ETicket ETicket { get; set; }

        public SelectRidePage()
        {
            BindingContext = viewModel = new SelectRideViewModel(ETicket);

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so rides reload when the user returns to the page.
            viewModel.LoadRidesCommand.Execute(null);
        }
    }
}
