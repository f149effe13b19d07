/*
 * Shows the second claim step by building a view model from the static Context and binding to it
 * before the XAML loads.
 */
using BrisaZo.Models;
using BrisaZo.ViewModels.Tickets;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.Tickets
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimStepTwoPage : BaseContentPage
    {
        /// <summary>
        /// Must be set before constructing the page, since the constructor reads it; it is shared
        /// by every instance.
        /// </summary>
        public static TicketClaimContext Context { get; set; }

        private ClaimStepTwoViewModel viewModel;

        public ClaimStepTwoPage()
        {
            BindingContext = viewModel = new ClaimStepTwoViewModel(Context);

            InitializeComponent();
        }
    }
}
