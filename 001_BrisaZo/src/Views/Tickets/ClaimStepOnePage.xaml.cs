/*
 * Code-behind that loads the page's compiled XAML and binds it to a new ClaimStepOneViewModel
 * instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrisaZo.ViewModels.Tickets;

namespace BrisaZo.Views.Tickets
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimStepOnePage : BaseContentPage
    {
        private ClaimStepOneViewModel viewModel;

        public ClaimStepOnePage()
        {
            InitializeComponent();
            // The field and BindingContext share one instance, created fresh for each page, so
            // XAML bindings resolve against it.
            BindingContext = viewModel = new ClaimStepOneViewModel();
        }
    }
}
