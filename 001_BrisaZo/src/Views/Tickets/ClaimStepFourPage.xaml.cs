/*
 * Shows a Xamarin.Forms page whose view model is built from the static claim context and reloads
 * speedy passes whenever the page appears.
 */
using BrisaZo.ViewModels.Tickets;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.Tickets
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClaimStepFourPage : BaseContentPage
    {
        public ClaimStepFourPage()
        {
            // Context is read only here, so it must be set before the page is constructed.
            BindingContext = viewModel = new ClaimStepFourViewModel(Context);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            viewModel.LoadSpeedyPassesCommand.Execute(null);
        }

		readonly ClaimStepFourViewModel viewModel;

        public static Models.TicketClaimContext Context { get; set; }
    }
}
