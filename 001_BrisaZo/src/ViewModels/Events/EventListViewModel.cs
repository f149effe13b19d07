using System.Collections.ObjectModel;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Views.Events;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Events
{
    /// <summary>
    /// Today's shows and events; a card opens its details, and the book image opens the event's
    /// booking address in the browser.
    /// </summary>
    public class EventListViewModel : BaseViewModel
    {
        /// <summary>
        /// An ObservableCollection, which EventTemplateSelector expects.
        /// </summary>
        public ObservableCollection<Event> Events { get; set; }

        public bool HasEvents => Events.Count > 0;
        public bool HasNoEvents => Events.Count == 0;

        public ICommand LoadEventsCommand { get; set; }
        public ICommand BookCommand { get; set; }
        public ICommand SelectEventCommand { get; set; }

        public EventListViewModel()
        {
            Events = new ObservableCollection<Event>();
            LoadEventsCommand = new Command(ExecuteLoadEvents);
            BookCommand = new Command(ExecuteBook);
            SelectEventCommand = new Command(ExecuteSelectEvent);
        }

        private void ExecuteLoadEvents()
        {
            RunApiCommand(async () =>
            {
                var events = await ServiceClient.Shared.GetEvents();
                Device.BeginInvokeOnMainThread(() =>
                {
                    Events.Clear();
                    events.ForEach(x => Events.Add(x));
                    OnPropertyChanged(nameof(HasEvents));
                    OnPropertyChanged(nameof(HasNoEvents));
                });
            });
        }

        private void ExecuteBook(object p)
        {
            var bookUrl = ((Event)p).BookUrl;
            if (!string.IsNullOrEmpty(bookUrl))
            {
                Browser.OpenAsync(bookUrl);
            }
        }

        private void ExecuteSelectEvent(object p)
        {
            // The event is handed over through the page's static property before navigating.
            EventDetailsPage.Event = (Event)p;
            Shell.Current.GoToAsync(nameof(EventDetailsPage));
        }
    }
}
