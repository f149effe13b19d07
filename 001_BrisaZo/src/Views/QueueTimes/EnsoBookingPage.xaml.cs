/*
 * Shows a booking page whose view model takes a queue time passed through a static property set
 * before construction.
 */
using BrisaZo.Models;
using BrisaZo.ViewModels.QueueTimes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.QueueTimes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnsoBookingPage : BaseContentPage
    {
        public static QueueTime QueueTime { get; set; }

        EnsoBookingViewModel viewModel;
        public EnsoBookingPage()
        {
            BindingContext = viewModel = new ViewModels.QueueTimes.EnsoBookingViewModel(QueueTime);

            InitializeComponent();

            // Cleared so a later page gets null unless QueueTime is set again.
            QueueTime = null;
        }
    }
}
