/*
 * Builds a XAML-compiled registration page whose bindings are backed by a new RegisterViewModel.
 */
using BrisaZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : BaseContentPage
    {
        public RegisterPage()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this view model
            // as the child elements are created.
            BindingContext = new RegisterViewModel();
            InitializeComponent();
        }
    }
}
