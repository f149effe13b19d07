/*
 * Xamarin.Forms page that builds its own view model, binds to it, and runs its load command
 * whenever the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrisaZo.ViewModels.Wallet;


namespace BrisaZo.Views.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateGroupPage : BaseContentPage
    {
		private CreateGroupViewModel viewModel;

        public CreateGroupPage()
        {
            InitializeComponent();
            this.BindingContext = viewModel = new CreateGroupViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on each appearance, not only the first, so data reloads after returning to
            // the page.
            viewModel.LoadDataCommand.Execute(null);
        }
    }
}
