using BrisaZo.Auth;

namespace BrisaZo.ViewModels
{
    /// <summary>
    /// The payment page's address and the Authorization value the web view sends with it.
    /// </summary>
    public class PurchaseViewModel : BaseViewModel
    {
        public string PurchaseUrl { get; set; }

        /// <summary>
        /// The same "Bearer token" value the HTTP handler sends.
        /// </summary>
        public string AuthHeader { get; set; }

        public PurchaseViewModel(string purchaseUrl)
        {
            PurchaseUrl = purchaseUrl;
            AuthHeader = "Bearer " + (AuthService.Shared.AuthToken ?? "");
        }
    }
}
