/*
 * Shows an event's details, reading the event from a static property that callers must set before
 * constructing the page.
 */
using BrisaZo.Models;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BindableObject = Xamarin.Forms.BindableObject;

namespace BrisaZo.Views.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventDetailsPage : BaseContentPage
    {
        public static Event Event { get; set; }

        public EventDetailsPage()
        {
            BindingContext = Event;

            InitializeComponent();

            // Cleared so each value binds only one page; the next page binds null unless set
            // again.
            Event = null;
        }
    }
}
