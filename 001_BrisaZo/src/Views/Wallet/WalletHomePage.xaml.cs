/*
 * Binds a new wallet view model to this page and, on the first time the page appears only, runs
 * its command to load the active order.
 */
using Syncfusion.XForms.AvatarView;
using Xamarin.Forms;

namespace BrisaZo.Views.Wallet
{
    public partial class WalletHomePage : BaseContentPage
    {
        ViewModels.Wallet.WalletViewModel viewModel;

        /// <summary>
        /// Cleared after the first OnAppearing, so coming back to this page does not load the order
        /// again.
        /// </summary>
        bool firstLoad;

        public WalletHomePage()
        {
            firstLoad = true;

            this.BindingContext = viewModel = new ViewModels.Wallet.WalletViewModel();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (firstLoad)
            {
                viewModel.LoadActiveOrderCommand.Execute(null);
            }

            firstLoad = false;
        }
    }
}
