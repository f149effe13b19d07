/*
 * Builds its view model from three static values at construction and reloads details through it
 * each time the page appears.
 */
using BrisaZo.Enums;
using BrisaZo.ViewModels.QueueTimes;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.QueueTimes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RideWaitingPage : BaseContentPage
    {
        RideWaitingViewModel viewModel;

        /// <summary>
        /// Read only in the constructor, so set these before creating the page; later changes leave
        /// existing pages unchanged.
        /// </summary>
        public static RideBookingType RideBookingType { get; set; }
        public static string Reference { get; set; }
        public static long SpId { get; set; }

        public RideWaitingPage()
        {
            BindingContext = viewModel = new RideWaitingViewModel(RideBookingType, Reference, SpId);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.LoadDetailsCommand.Execute(null);
        }

    }
}
