// Stand-in for the ZXing.Net.Mobile camera scanner view (package not served here): a plain Xamarin.Forms view.
using System.Windows.Input;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// A scanner with no camera: a code reaches it through <see cref="SendScanResult"/>, which runs
    /// ScanResultCommand with the Result while IsScanning.
    /// </summary>
    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty ScanResultCommandProperty =
            BindableProperty.Create(nameof(ScanResultCommand), typeof(ICommand), typeof(ZXingScannerView));

        public bool IsScanning
        {
            get { return (bool)GetValue(IsScanningProperty); }
            set { SetValue(IsScanningProperty, value); }
        }

        public ICommand ScanResultCommand
        {
            get { return (ICommand)GetValue(ScanResultCommandProperty); }
            set { SetValue(ScanResultCommandProperty, value); }
        }

        /// <summary>The camera saw a code: hands it on unless scanning is off. Returns whether it was handed on.</summary>
        public bool SendScanResult(Result result)
        {
            if (!IsScanning || ScanResultCommand == null || !ScanResultCommand.CanExecute(result))
                return false;

            ScanResultCommand.Execute(result);
            return true;
        }
    }
}
