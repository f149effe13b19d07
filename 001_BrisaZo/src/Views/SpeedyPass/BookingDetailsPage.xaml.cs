/*
 * Binds a view model built from ActiveBooking, reloads queue time whenever the page appears and
 * stops its timer when it leaves.
 */
namespace BrisaZo.Views.SpeedyPass
{
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;
	using BrisaZo.Models;

	public partial class BookingDetailsPage : BaseContentPage
	{
		private ViewModels.SpeedyPass.BookingDetailsViewModel viewModel;

		/// <summary>
		/// Read only once, in the constructor, so set it before creating the page.
		/// </summary>
		public static ActiveBooking ActiveBooking { get; set; }

		public BookingDetailsPage()
		{
			BindingContext = viewModel = new ViewModels.SpeedyPass.BookingDetailsViewModel(ActiveBooking);
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			viewModel.LoadQueueTimeCommand.Execute(null);
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			viewModel.StopTimer();
		}
	}
}
