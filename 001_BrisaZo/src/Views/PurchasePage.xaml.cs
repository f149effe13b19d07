using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Web;
using BrisaZo.ViewModels;

namespace BrisaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchasePage : BaseContentPage
    {
        private PurchaseViewModel viewModel;

        public static string PurchaseUrl { get; set; }

        public static event PurchaseCompleteDelegate OnPurchaseComplete;
        public static event PurchaseFailedDelegate OnPurchaseFailed;

        public PurchasePage()
        {
            // PurchaseUrl must be set before this page is constructed.
            BindingContext = viewModel = new PurchaseViewModel(PurchaseUrl);
            InitializeComponent();

            WebView.CanNavigateToUrl += WebViewOnCanNavigateToUrl;
        }

        private bool WebViewOnCanNavigateToUrl(string url)
        {
            if (url.StartsWith("bpbapp://"))
            {
                var parts = url.Split('?');
                if (parts[0].EndsWith("/success"))
                {
                    // A success URL must carry a query string, because the part after '?' is read
                    // without a check.
                    var parameters = HttpUtility.ParseQueryString(parts[1]);
                    
                    // spId stays 0 when the query has no spId; a non-numeric value makes
                    // long.Parse throw.
                    long spId = 0;
                    if (parameters["spId"]!=null)
                    {
                        spId = long.Parse(parameters["spId"]);
                    }
                    OnPurchaseComplete?.Invoke(parameters["type"], parameters["next"], spId);
                }
                else if (parts[0].EndsWith("/failure"))
                {
                    OnPurchaseFailed?.Invoke();
                }

                return false;
            }

            return true;
        }
    }
}
