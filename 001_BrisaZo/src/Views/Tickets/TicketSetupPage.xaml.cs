/*
 * Builds the ticket setup page, handing its view model whatever claim the static Context holds
 * when the page is constructed.
 */
using BrisaZo.Models;
using BrisaZo.ViewModels.Tickets;
using Xamarin.Forms;

namespace BrisaZo.Views.Tickets
{
    public partial class TicketSetupPage : BaseContentPage
    {
        /// <summary>
        /// Set this before creating the page; reassigning it later doesn't affect pages already
        /// built.
        /// </summary>
        public static TicketClaim Context { get; set; }

        public TicketSetupPage()
        {
            BindingContext = new TicketSetupViewModel(Context);

            InitializeComponent();
        }
    }
}
