/*
 * Shows the third ticket-claim step, binding a view model built from the static Context and
 * reloading ticket details whenever the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrisaZo.ViewModels.Tickets;
using BrisaZo.Models;

namespace BrisaZo.Views.Tickets
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClaimStepThreePage : BaseContentPage
	{
		ClaimStepThreeViewModel viewModel;
		/// <summary>
		/// Set this before constructing the page, because the constructor reads it only once.
		/// </summary>
		public static TicketClaimContext Context { get; set; }
		public ClaimStepThreePage ()
		{
			InitializeComponent ();
			BindingContext = viewModel = new ClaimStepThreeViewModel (Context);
		}
		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			viewModel.LoadTicketDetailsCommand.Execute (null);
		}
	}
}
