/*
 * Builds a page bound to its own view model, and starts loading queue times each time the page
 * appears.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrisaZo.ViewModels.QueueTimes;

namespace BrisaZo.Views.QueueTimes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueueTimesPage : BaseContentPage
    {
        private QueueTimesViewModel viewModel;

        public QueueTimesPage()
        {
            // Set before InitializeComponent so the bindings declared in the XAML already find the
            // view model.
            BindingContext = viewModel = new QueueTimesViewModel();

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not only the first, so returning to the page reloads the
            // data.
            viewModel.LoadQueueTimesCommand.Execute(null);
        }
    }
}
