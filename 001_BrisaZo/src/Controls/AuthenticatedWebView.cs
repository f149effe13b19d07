/*
 * Extends WebView with an Authorization header value that can be set through bindings. It also
 * lets page code approve or block each navigation through the CanNavigateToUrl event.
 */
using Xamarin.Forms;

namespace BrisaZo.Controls
{
    public class AuthenticatedWebView : WebView
    {
        public delegate bool ShouldNavigateDelegate(string url);

        public event ShouldNavigateDelegate CanNavigateToUrl;

        /// <summary>
        /// Makes AuthHeaderValue bindable, so XAML can set it.
        /// </summary>
        public static readonly BindableProperty AuthHeaderValueProperty =
            BindableProperty.Create(nameof(AuthHeaderValue), typeof(string), typeof(AuthenticatedWebView));

        public string AuthHeaderValue
        {
            get { return (string)GetValue(AuthHeaderValueProperty); }
            set { SetValue(AuthHeaderValueProperty, value); }
        }

        /// <summary>
        /// Returns true when nothing is subscribed. With several subscribers, only the last
        /// handler's answer counts, as with any multicast delegate.
        /// </summary>
        public bool ShouldNavigateToUrl(string url)
        {
            return CanNavigateToUrl != null ? CanNavigateToUrl(url) : true;
        }
    }
}
