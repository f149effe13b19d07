/*
 * Exercises the dashboard and the features it opens: the feature buttons and unread count, events
 * in the rotator, the notification list and its popup, and season pass dates and booking. Tests
 * find controls by walking the visual tree with Harness.All and act on them as a user would, by
 * clicking buttons, firing tap recognizers or selecting items, mostly on the main thread. Shared
 * helpers log in and open a route from the dashboard, find an event card or a date row, and fire a
 * view's tap recognizer. Results are checked against recorded [nav], [alert] and [browser] lines,
 * view model state and direct server calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrisaZo.Communications;
using BrisaZo.Host;
using BrisaZo.Models;
using BrisaZo.ViewModels;
using BrisaZo.ViewModels.Notifications;
using BrisaZo.ViewModels.SeasonPass;
using BrisaZo.Views;
using BrisaZo.Views.Events;
using BrisaZo.Views.Notifications;
using BrisaZo.Views.Preferences;
using BrisaZo.Views.SeasonPass;
using FFImageLoading.Forms;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xunit;

namespace BrisaZo.Tests
{
    public class DashboardTests
    {
        [Fact]
        public async Task DashboardOpensEachFeatureAndReloadsTheUnreadCountWhenItAppears()
        {
            await Harness.StartLoggedIn();
            var page = await Harness.Page<DashboardPage>();
            var vm = (DashboardViewModel)page.BindingContext;
            // Waits for all three to load: the demo guest is expected to have a season pass,
            // photos and two unread notifications.
            await Harness.Until(() => vm.HasSeasonPass && vm.ShowPhotos && vm.NotificationsText == "Notifications (2)");

            // Each feature's button carries its route as CommandParameter; only visible buttons
            // are searched, so exactly one must match each route.
            var routes = new[] { "WalletHomePage", "SelectPassesPage", "QueueTimesPage", "EventListPage", "SeasonPassListPage", "PhotosDashboardPage", "NotificationListPage" };
            foreach (var route in routes)
            {
                var button = await AndroidHost.OnMain(() => Harness.All(page).OfType<Button>().Single(b => b.IsVisible && (string)b.CommandParameter == route));
                await Harness.OnMain(() => ((IButtonController)button).SendClicked());
                await Harness.Seen("[nav] //DashboardPage/" + route);
                await Harness.Settled();
                // The notification list is left open so the rest of the test can read and mark a
                // notification there.
                if (route != "NotificationListPage")
                {
                    await Harness.Go("..");
                    await Harness.Page<DashboardPage>();
                }
            }

            var list = await Harness.Vm<NotificationListViewModel>();
            await Harness.Until(() => list.Notifications.Count == 3);
            // Setting SelectedNotification to the first unread one is expected to mark it read;
            // back on the dashboard the count must drop from 2 to 1, so the dashboard reloads it
            // when it appears again.
            var read = await AndroidHost.OnMain(() => list.SelectedNotification = list.Notifications.First(n => n.IsUnread));
            await Harness.Until(() => !read.IsUnread);
            await Harness.Go("..");
            await Harness.Until(() => vm.NotificationsText == "Notifications (1)");
        }

        [Fact]
        public async Task DashboardHidesSeasonPassForAUserWithout()
        {
            // An account without a season pass: its button exists but must stay hidden, and this
            // account has one unread notification.
            await Harness.StartLoggedIn("other@brisazo.test", "Password2!");
            var page = await Harness.Page<DashboardPage>();
            var vm = (DashboardViewModel)page.BindingContext;
            await Harness.Until(() => vm.ShowPhotos && vm.NotificationsText == "Notifications (1)");
            Assert.False(await AndroidHost.OnMain(() => Harness.All(page).OfType<Button>().Single(b => (string)b.CommandParameter == "SeasonPassListPage").IsVisible));
        }

        [Fact]
        public async Task EventsShowInTheRotatorAndBookOpensTheEventsBookingAddress()
        {
            var page = await OpenEvents();
            var parade = await Card(page, "Pirate Parade");
            var sealions = await Card(page, "Sea Lion Splash");
            Assert.False(await AndroidHost.OnMain(() => Harness.All(page).OfType<Label>().Single(l => l.Text?.StartsWith("Looks like there are no more shows") == true).Parent is VisualElement v && v.IsVisible));
            // Sea Lion Splash's tappable image must be hidden, while Pirate Parade's is tapped
            // below.
            Assert.False(await AndroidHost.OnMain(() => Harness.All(sealions).OfType<CachedImage>().First(i => i.GestureRecognizers.Any()).IsVisible));

            // Tapping the parade's tappable image hands its booking address to the browser,
            // recorded as a [browser] line, and the app stays on the event list.
            await Harness.OnMain(() => Tap(Harness.All(parade).OfType<CachedImage>().First(i => i.GestureRecognizers.Any())));
            await Harness.Seen("[browser] https://brisazo.example/book/pirate-parade");
            Assert.IsType<EventListPage>(await AndroidHost.OnMain(() => AndroidHost.CurrentPage));
        }

        [Fact]
        public async Task TappingAnEventCardShowsThatEventsDetails()
        {
            var page = await OpenEvents();
            var card = await Card(page, "Fireworks Finale");
            await Harness.OnMain(() => Tap(card));
            var details = await Harness.Page<EventDetailsPage>();
            var texts = await AndroidHost.OnMain(() => Harness.All(details).OfType<Label>().Select(l => l.Text).ToList());
            Assert.Contains("Fireworks Finale", texts);
            Assert.Contains("20:00", texts);
        }

        [Fact]
        public async Task SelectingANotificationShowsItMarksItReadAndClosePreferencesWork()
        {
            await Harness.StartLoggedIn();
            await Open("NotificationListPage");
            var page = await Harness.Page<NotificationListPage>();
            var vm = (NotificationListViewModel)page.BindingContext;
            await Harness.Until(() => vm.Notifications.Count == 3);
            // Notifications 1 and 2 start unread; sorting the ids makes the check independent of
            // list order.
            Assert.Equal(new[] { 1L, 2L }, vm.Notifications.Where(n => n.IsUnread).Select(n => n.Id).OrderBy(i => i));

            // The popup layout's content is the notification list, so selecting item 2 there is
            // expected to open the popup with it.
            var popup = page.FindByName<SfPopupLayout>("popupLayout");
            await Harness.OnMain(() => ((CollectionView)popup.Content).SelectedItem = vm.Notifications.Single(n => n.Id == 2));
            await Harness.Until(() => popup.IsOpen);
            var texts = await AndroidHost.OnMain(() => Harness.All(popup.PopupView).OfType<Label>().Select(l => l.Text).ToList());
            Assert.Contains("Thunder Falls is open again", texts);
            Assert.Contains("Queues are short right now.", texts);
            Assert.Contains("image/ride-101", await AndroidHost.OnMain(() => ((UriImageSource)Harness.All(popup.PopupView).OfType<CachedImage>().Single(i => i.IsVisible).Source).Uri.ToString()));
            // Opening notification 2 marks it read both in the list and on the server, leaving one
            // of the two unread.
            await Harness.Until(() => !vm.Notifications.Single(n => n.Id == 2).IsUnread);
            Assert.Equal(1, (await ServiceClient.Shared.GetUnreadCount()).UnreadCount);

            await Harness.OnMain(() => ((IButtonController)Harness.All(popup.PopupView).OfType<Button>().Single(b => b.Text == "Close")).SendClicked());
            await Harness.Until(() => !popup.IsOpen);

            // The Preferences toolbar item is activated through IMenuItemController, as a tap
            // would, and must open the preferences page.
            await Harness.OnMain(() => ((IMenuItemController)page.ToolbarItems.Single(t => t.Text == "Preferences")).Activate());
            await Harness.Page<CommunicationPreferencesPage>();
        }

        [Fact]
        public async Task TappingASeasonPassOpensItsDatesEachInItsStatesColour()
        {
            var vm = await OpenDates();
            Assert.Equal("SP0001", vm.SeasonPass.PassNo);
            await Harness.Until(() => vm.Dates.Count == 6);
            // Free, locked, at capacity and booked.
            var page = await Harness.Page<SelectDatePage>();
            // The colour sits on each row's parent Frame; rows 1 to 4 must give four distinct
            // colours, the first white.
            var colours = await AndroidHost.OnMain(() => new long[] { 1, 2, 3, 4 }.Select(id => ((Frame)DateRow(page, id).Parent).BackgroundColor).ToList());
            Assert.Equal(Color.White, colours[0]);
            Assert.Equal(4, colours.Distinct().Count());
        }

        [Fact]
        public async Task BookingAnOpenDateAsksBooksAndReturnsToTheDashboard()
        {
            var vm = await OpenDates();
            var page = await Harness.Page<SelectDatePage>();
            await Harness.Until(() => vm.Dates.Count == 6);
            AndroidHost.ClearRecord();
            // Date 5 is open, so tapping it asks to book; accepting is expected to book it and
            // return to the dashboard with a confirmation.
            await Harness.OnMain(() => Tap(DateRow(page, 5)));
            await Harness.Seen("[alert] Book visit");
            await AndroidHost.Answer("accept");
            await Harness.Seen("[nav] //DashboardPage");
            await Harness.Seen("[alert] Booking complete");
            Assert.Contains((await ServiceClient.Shared.GetSeasonPassDates(vm.SeasonPass)), d => d.Id == 5 && d.IsBooked);
        }

        [Fact]
        public async Task LockedAndFullDatesDoNothingCancelBooksNothingAndARefusalIsShown()
        {
            var vm = await OpenDates();
            var page = await Harness.Page<SelectDatePage>();
            await Harness.Until(() => vm.Dates.Count == 6);
            AndroidHost.ClearRecord();
            // Taps on locked date 2 and full date 3 must do nothing, so after tapping free date 1
            // exactly one Book visit alert is on record since it was cleared.
            await Harness.OnMain(() => Tap(DateRow(page, 2)));
            await Harness.OnMain(() => Tap(DateRow(page, 3)));
            await Harness.OnMain(() => Tap(DateRow(page, 1)));
            await Harness.Seen("[alert] Book visit");
            Assert.Single(AndroidHost.Record, l => l.StartsWith("[alert] Book visit"));
            await AndroidHost.Answer("cancel");

            // Date 4 is already booked; accepting it gets the server's refusal as an alert, and
            // the app stays on the date page.
            await Harness.OnMain(() => Tap(DateRow(page, 4)));
            await AndroidHost.Answer("accept");
            await Harness.Seen("[alert] Error: You have already booked this date.");
            Assert.DoesNotContain((await ServiceClient.Shared.GetSeasonPassDates(vm.SeasonPass)), d => d.Id == 1 && d.IsBooked);
            Assert.IsType<SelectDatePage>(await AndroidHost.OnMain(() => AndroidHost.CurrentPage));
        }

        /// <summary>
        /// Opens a feature as the dashboard's buttons do, by running OpenCommand with the route.
        /// </summary>
        static async Task Open(string route)
        {
            var vm = await Harness.Vm<DashboardViewModel>();
            await Harness.Run(vm.OpenCommand, route);
        }

        static async Task<EventListPage> OpenEvents()
        {
            await Harness.StartLoggedIn();
            await Open("EventListPage");
            var page = await Harness.Page<EventListPage>();
            // The rotator's content is a StackLayout of cards; three children means all three
            // events have loaded.
            await Harness.Until(() => ((StackLayout)page.FindByName<SfRotator>("QueueTimeCarousel").Content).Children.Count == 3);
            return page;
        }

        // The rotator's card showing the event of that name.
        static Task<View> Card(Page page, string name) => AndroidHost.OnMain(() =>
            ((StackLayout)page.FindByName<SfRotator>("QueueTimeCarousel").Content).Children.Single(c => Harness.All(c).OfType<Label>().Any(l => l.Text == name)));

        static async Task<SelectDateViewModel> OpenDates()
        {
            await Harness.StartLoggedIn();
            await Open("SeasonPassListPage");
            var list = await Harness.Page<SeasonPassListPage>();
            await Harness.Until(() => Harness.All(list).OfType<Label>().Any(l => l.Text == "SP0001"));
            // The pass row is the list's only tappable grid; tapping it opens the dates for
            // SP0001.
            await Harness.OnMain(() => Tap(Harness.All(list).OfType<Grid>().Single(g => g.GestureRecognizers.Any())));
            return await Harness.Vm<SelectDateViewModel>();
        }

        /// <summary>
        /// Date rows are the tappable grids, each bound to its SeasonPassDate, so a row is found by
        /// the date's Id; Single throws if none or several match.
        /// </summary>
        static View DateRow(Page page, long id) =>
            Harness.All(page).OfType<Grid>().Single(g => g.GestureRecognizers.Any() && ((SeasonPassDate)g.BindingContext).Id == id);

        /// <summary>
        /// Fires the view's only TapGestureRecognizer as a tap would; Single throws if the view has
        /// none or several.
        /// </summary>
        static void Tap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(view);
    }
}
