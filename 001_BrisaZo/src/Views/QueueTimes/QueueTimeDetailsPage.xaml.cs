/*
 * Shows a queue time's details, taking it from a static property that the constructor passes to a
 * new view model and then clears.
 */
using BrisaZo.Models;
using BrisaZo.ViewModels.QueueTimes;

using Xamarin.Forms;

namespace BrisaZo.Views.QueueTimes
{
    public partial class QueueTimeDetailsPage : BaseContentPage
    {
        private QueueTimeDetailsViewModel viewModel;

        public static QueueTime QueueTime { get; set; }

        public QueueTimeDetailsPage()
        {
            BindingContext = viewModel = new QueueTimeDetailsViewModel(QueueTime);
            InitializeComponent();
            // Since the property is cleared, it must be set again before each new page; otherwise
            // the view model gets null.
            QueueTime = null;
        }
    }
}
