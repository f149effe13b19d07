/*
 * Xamarin.Forms page code-behind that gives each new page its own LoginViewModel as binding
 * context, then loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrisaZo.ViewModels;
using static BrisaZo.ViewModels.LoginViewModel;

namespace BrisaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BaseContentPage
    {
        public LoginPage()
        {
            // Set before InitializeComponent, so bindings in the XAML find the view model as
            // elements are created.
            BindingContext = new LoginViewModel();
            InitializeComponent();
        }
    }
}
