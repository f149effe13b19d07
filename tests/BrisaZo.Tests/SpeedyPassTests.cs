/*
 * End-to-end tests for the Speedy Pass screens. Every test starts a logged-in app and drives it
 * through view models, Shell navigation and the Xamarin.Forms visual tree. Pages are reached from
 * the dashboard through the shared helpers at the bottom. Those helpers wait for the seeded counts
 * (two active bookings, one pass, five rides, three levels) before returning, so later steps act
 * on loaded lists. User input is simulated on the main thread by finding labels or buttons by
 * their text. Server state is read or changed directly through ServiceClient.Shared and ServerApp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrisaZo.Communications;
using BrisaZo.Host;
using BrisaZo.Server;
using BrisaZo.ViewModels;
using BrisaZo.ViewModels.QueueTimes;
using BrisaZo.ViewModels.SpeedyPass;
using BrisaZo.Views;
using BrisaZo.Views.SpeedyPass;
using ProgressRingControl.Forms.Plugin;
using Syncfusion.XForms.AvatarView;
using Xamarin.Forms;
using Xunit;

namespace BrisaZo.Tests
{
    public class SpeedyPassTests
    {
        /// <summary>
        /// Walks the hub's four exits in turn: a due booking, a pending booking, a holder's Book
        /// ride and the Purchase toolbar item. Back returns to the hub between steps and waits for
        /// its lists again.
        /// </summary>
        [Fact]
        public async Task HubListsBookingsAndHoldersAndOpensEachPage()
        {
            await Harness.StartLoggedIn();
            var page = await OpenHub();
            // The hub shows the seeded state: a ready booking, one with ten minutes to go, and the
            // holder Demo Guest.
            Assert.True(await Visible(page, "READY") && await Visible(page, "10 mins") && await Visible(page, "Demo Guest"));

            await Tap(page, "Pirate Plunge");
            var waiting = await Harness.Vm<RideWaitingViewModel>();
            // Pirate Plunge is already due, so tapping it lands on the waiting page rather than a
            // countdown.
            await Harness.Until(() => waiting.RideName == "Pirate Plunge");

            page = await Back();
            await Tap(page, "Sky Spinner");
            var details = await Harness.Vm<BookingDetailsViewModel>();
            // Sky Spinner is the seeded booking with SpId 2, so its details page is expected.
            Assert.Equal(2, details.ActiveBooking.SpId);

            page = await Back();
            await Tap(page, "Demo Guest");
            await Click(page, "Book ride");
            await Harness.Page<SelectRidePage>();

            page = await Back();
            // A ToolbarItem has no public click, so the Purchase item is activated through
            // IMenuItemController on the main thread.
            await Harness.OnMain(() => ((IMenuItemController)page.ToolbarItems.Single(t => t.Text == "Purchase")).Activate());
            await Harness.Page<SpeedyPassLevelsPage>();
        }

        [Fact]
        public async Task SelectRideFiltersAndBooksAReadyRide()
        {
            await Harness.StartLoggedIn();
            var (page, vm) = await OpenSelectRide();
            await Tap(page, "Thunder Falls");
            // The entry holds "LOOP" and the ride is "Little Loop", so the filter ignores case and
            // leaves one of the five rides.
            await Harness.OnMain(() => Harness.All(page).OfType<Entry>().Single().Text = "LOOP");
            await Harness.Until(() => vm.Rides.Count == 1 && vm.Rides[0].Ride.Name == "Little Loop");
            // Thunder Falls was chosen before the filter hid it, and Book ride is disabled rather
            // than booking a ride no longer listed.
            Assert.False(await AndroidHost.OnMain(() => Harness.All(page).OfType<Button>().Single(b => b.Text == "Book ride").IsEnabled));

            await Tap(page, "Little Loop");
            await Click(page, "Book ride");
            var waiting = await Harness.Vm<RideWaitingViewModel>();
            await Harness.Until(() => waiting.RideName == "Little Loop");
            var bookings = (await ServiceClient.Shared.GetActiveBooking()).Bookings;
            // The booking is confirmed on the server with the waiting page's SpId, barcode
            // BZT100101 and the ride name.
            Assert.Contains(bookings, b => b.SpId == waiting.SpId && b.Barcode == "BZT100101" && b.RideName == "Little Loop");
        }

        /// <summary>
        /// Booking Thunder Falls opens a countdown; the test checks its display, cancels through
        /// the confirmation alert, then covers both ways a countdown can end.
        /// </summary>
        [Fact]
        public async Task BookingDetailsCountsDownShowsTheGuestAndCancels()
        {
            await Harness.StartLoggedIn();
            var (page, _) = await OpenSelectRide();
            await Tap(page, "Thunder Falls");
            await Click(page, "Book ride");
            var details = await Harness.Page<BookingDetailsPage>();
            var vm = (BookingDetailsViewModel)details.BindingContext;
            var ring = await AndroidHost.OnMain(() => Harness.All(details).OfType<ProgressRing>().Single());
            // Waits for the first progress update before the ring's values are read.
            await Harness.Until(() => ring.Progress > 0);
            // With more than 15 minutes left the ring has barely started (under 5 percent) and is
            // red. The time is shown as two-digit pairs such as 17:42, the same string appears on
            // a label, and the avatar URL ends with the barcode.
            Assert.True(await AndroidHost.OnMain(() => ring.Progress < 0.05 && ring.RingProgressColor == Color.Red
                && Regex.IsMatch(vm.TimeRemainingString, @"^\d\d:\d\d$") && vm.TimeRemaining.TotalMinutes > 15
                && Harness.All(details).OfType<Label>().Any(l => l.Text == vm.TimeRemainingString)
                && ((UriImageSource)Harness.All(details).OfType<SfAvatarView>().Single().ImageSource).Uri.ToString().EndsWith("/BZT100101")));

            await Click(details, "Cancel");
            await Harness.Seen("[alert] Cancel: Are you sure?");
            // Answering No keeps the page and the booking, so Cancel can be clicked again.
            await AndroidHost.Answer("No");
            await Click(details, "Cancel");
            // The second click must raise the same alert again, so the record holds two matching
            // lines.
            await Harness.Until(() => AndroidHost.Record.Count(l => l == "[alert] Cancel: Are you sure?") == 2);
            await AndroidHost.Answer("Yes, cancel");
            await Harness.Page<DashboardPage>();
            var bookings = (await ServiceClient.Shared.GetActiveBooking()).Bookings;
            Assert.DoesNotContain(bookings, b => b.SpId == vm.ActiveBooking.SpId);
            // After cancelling the new booking, only the two seeded ones remain on the server.
            Assert.Equal(2, bookings.Count);

            // At the end of the countdown (the seed's booking 1 is due already) it goes to RideWaitingPage.
            BookingDetailsPage.ActiveBooking = bookings.Single(b => b.SpId == 1);
            // The page takes its booking from the static BookingDetailsPage.ActiveBooking, so that
            // is set before navigating.
            await Harness.Go("BookingDetailsPage");
            var waiting = await Harness.Vm<RideWaitingViewModel>();
            Assert.Equal(1, waiting.SpId);
            await Harness.Until(() => waiting.RideName == "Pirate Plunge");

            // The countdown ends while the server still holds the queue: the page waits for the server.
            await Harness.Go("//DashboardPage");
            // The server releases this booking three seconds from now, which is the countdown the
            // page will load.
            ServerApp.SetRideTime("BZT100103", DateTime.Now.AddSeconds(3));
            BookingDetailsPage.ActiveBooking = bookings.Single(b => b.SpId == 2);
            await Harness.Go("BookingDetailsPage");
            var held = await Harness.Page<BookingDetailsPage>();
            // The page's countdown is fixed once loading ends, so the server time is only moved
            // after that.
            await Harness.Until(() => !((BookingDetailsViewModel)held.BindingContext).IsLoading);
            // Trace: the page counted down to about 3 seconds while the server now holds the queue
            // until 12 seconds. At the 7-second check the countdown has ended but the server has
            // not released, so the same page instance must still be showing.
            ServerApp.SetRideTime("BZT100103", DateTime.Now.AddSeconds(12));
            await Task.Delay(7000);
            Assert.Same(held, await AndroidHost.OnMain(() => AndroidHost.CurrentPage));
            waiting = await Harness.Vm<RideWaitingViewModel>(20);
            // Once the server's time passes, the waiting page opens for booking 2.
            Assert.Equal(2, waiting.SpId);
        }

        /// <summary>
        /// Checks that a countdown page that was closed, or whose booking was cancelled, does not
        /// pull the app to the waiting page when its time comes.
        /// </summary>
        [Fact]
        public async Task ACancelledOrClosedCountdownLeavesTheAppWhereTheUserWent()
        {
            await Harness.StartLoggedIn();
            // Two bookings for Mini Cups, whose one-minute queue makes each due within a minute.
            await ServiceClient.Shared.CancelBooking((await ServiceClient.Shared.GetActiveBooking()).Bookings.Single(b => b.SpId == 1));
            foreach (var eTicket in await ServiceClient.Shared.GetEligibleSpeedyPasses())
            {
                await ServiceClient.Shared.BookRide(eTicket, (await ServiceClient.Shared.GetRides(eTicket.Barcode)).Single(r => r.Name == "Mini Cups"));
            }
            var dashboard = await Harness.Vm<DashboardViewModel>();
            await Harness.Run(dashboard.OpenCommand, "SelectPassesPage");
            var hub = await Harness.Page<SelectPassesPage>();
            var vm = (SelectPassesViewModel)hub.BindingContext;
            // Shows limits the count to visible labels; the two come from the two new bookings.
            await Harness.Until(() => Harness.All(hub).OfType<Label>().Count(l => l.Text == "Mini Cups" && Shows(l)) == 2);

            await Tap(hub, "Demo Guest");
            var details = await Harness.Page<BookingDetailsPage>();
            // Kept so the wait below can run past this booking's ride time.
            var booking = ((BookingDetailsViewModel)details.BindingContext).ActiveBooking;
            await Harness.Until(() => !((BookingDetailsViewModel)details.BindingContext).IsLoading);
            // Close leaves this countdown before it ends.
            await Click(details, "Close");
            await Harness.Page<SelectPassesPage>();
            await Harness.Settled();

            await Tap(hub, "Sam Guest");
            details = await Harness.Page<BookingDetailsPage>();
            await Harness.Until(() => !((BookingDetailsViewModel)details.BindingContext).IsLoading);
            await Click(details, "Cancel");
            await AndroidHost.Answer("Yes, cancel");
            // Cancelling Sam Guest's booking takes the hub from three bookings to two.
            await Harness.Until(() => vm.ActiveBookings.Count == 2);

            // Sleeps until four seconds past the closed booking's ride time, when a countdown
            // still running would have navigated.
            await Task.Delay(booking.RideDateTime - DateTime.Now + TimeSpan.FromSeconds(4));
            Assert.IsType<SelectPassesPage>(await AndroidHost.OnMain(() => AndroidHost.CurrentPage));
            // Neither an unhandled error nor any record line naming RideWaitingPage may appear.
            Assert.DoesNotContain(AndroidHost.Record, l => l.StartsWith("[unhandled]") || l.Contains("RideWaitingPage"));
        }

        /// <summary>
        /// With Silver chosen, the ticket list shows Alex, Jo and Max Guest but not Sam Guest; the
        /// price checks run inside OpenSelectTickets.
        /// </summary>
        [Fact]
        public async Task LevelsShowPricesAndChoosingOneOpensTheTickets()
        {
            await Harness.StartLoggedIn();
            var page = await OpenSelectTickets("Silver");
            Assert.True(await Visible(page, "Alex Guest") && await Visible(page, "Jo Guest") && await Visible(page, "Max Guest"));
            Assert.False(await Visible(page, "Sam Guest"));
        }

        /// <summary>
        /// Buys a Silver pass for Jo Guest twice: first with the payment left unpaid, then with the
        /// server marking it paid.
        /// </summary>
        [Fact]
        public async Task BuyingSpeedyPassesUnpaidBuysNothingPaidCompletes()
        {
            await Harness.StartLoggedIn();
            var page = await OpenSelectTickets("Silver");
            await Tap(page, "Jo Guest");
            await Click(page, "Purchase");
            // Without payment the app receives the failure app link and returns to the ticket
            // list.
            await Harness.Seen("[app link] bpbapp://payment/failure");
            await Harness.Settled();
            await Harness.Page<SelectTicketsPage>();
            // Ticket BZT100201 has not become an eligible Speedy Pass.
            Assert.DoesNotContain(await ServiceClient.Shared.GetEligibleSpeedyPasses(), t => t.Barcode == "BZT100201");

            // The handler is kept in a variable so the same delegate can be removed later; it
            // marks each payment paid as soon as the server creates it.
            Action<string> pay = ServerApp.MarkPaid;
            ServerApp.PaymentCreated += pay;
            try
            {
                await Click(page, "Purchase");
                await Harness.Seen("[alert] Purchase complete");
            }
            finally
            {
                // Removed in finally so the static event does not mark payments paid in later
                // tests, even if this one fails.
                ServerApp.PaymentCreated -= pay;
            }
            await Harness.Page<DashboardPage>();
            // The bought pass is now eligible with LevelId 2, the level picked through "Silver".
            Assert.Contains(await ServiceClient.Shared.GetEligibleSpeedyPasses(), t => t.Barcode == "BZT100201" && t.LevelId == 2);
        }

        /// <summary>
        /// Books a ride for the only eligible pass directly through the client while the page still
        /// shows its earlier list. Booking through the page must then show the server's refusal and
        /// stay on ride selection.
        /// </summary>
        [Fact]
        public async Task ABookingTheServerRefusesShowsItsError()
        {
            await Harness.StartLoggedIn();
            var (page, _) = await OpenSelectRide();
            // Single also asserts that exactly one eligible pass exists at this point.
            var eTicket = (await ServiceClient.Shared.GetEligibleSpeedyPasses()).Single();
            var rides = await ServiceClient.Shared.GetRides(eTicket.Barcode);
            await ServiceClient.Shared.BookRide(eTicket, rides.First(r => r.Name == "Sky Spinner"));

            await Tap(page, "Thunder Falls");
            await Click(page, "Book ride");
            await Harness.Seen("[alert] Error: This eTicket already has an active booking.");
            await Harness.Page<SelectRidePage>();
        }

        /// <summary>
        /// Opens the hub from the dashboard and returns once it lists two active bookings and one
        /// Speedy Pass, the seeded counts every caller relies on.
        /// </summary>
        static async Task<SelectPassesPage> OpenHub()
        {
            var dashboard = await Harness.Vm<DashboardViewModel>();
            await Harness.Run(dashboard.OpenCommand, "SelectPassesPage");
            var page = await Harness.Page<SelectPassesPage>();
            var vm = (SelectPassesViewModel)page.BindingContext;
            await Harness.Until(() => vm.ActiveBookings.Count == 2 && vm.SpeedyPasses.Count == 1);
            return page;
        }

        /// <summary>
        /// Navigates back with "..", then waits for the app to settle and the hub's lists to reach
        /// the same counts, so taps after Back hit a loaded hub.
        /// </summary>
        static async Task<SelectPassesPage> Back()
        {
            await Harness.Go("..");
            var page = await Harness.Page<SelectPassesPage>();
            var vm = (SelectPassesViewModel)page.BindingContext;
            await Harness.Settled();
            await Harness.Until(() => vm.ActiveBookings.Count == 2 && vm.SpeedyPasses.Count == 1);
            return page;
        }

        /// <summary>
        /// Opens ride selection for Demo Guest from the hub and returns once all five seeded rides
        /// are listed.
        /// </summary>
        static async Task<(SelectRidePage, SelectRideViewModel)> OpenSelectRide()
        {
            var hub = await OpenHub();
            await Tap(hub, "Demo Guest");
            await Click(hub, "Book ride");
            var page = await Harness.Page<SelectRidePage>();
            var vm = (SelectRideViewModel)page.BindingContext;
            await Harness.Until(() => vm.Rides.Count == 5);
            return (page, vm);
        }

        /// <summary>
        /// Goes from the hub's Purchase item to the levels page and checks the three prices. It
        /// then selects the level whose title ends with the given word and returns the ticket page
        /// once it lists items.
        /// </summary>
        static async Task<SelectTicketsPage> OpenSelectTickets(string level)
        {
            var hub = await OpenHub();
            await Harness.OnMain(() => ((IMenuItemController)hub.ToolbarItems.Single(t => t.Text == "Purchase")).Activate());
            var page = await Harness.Page<SpeedyPassLevelsPage>();
            var levels = (SpeedyPassLevelsViewModel)page.BindingContext;
            await Harness.Until(() => levels.Items.Count == 3);
            var list = await AndroidHost.OnMain(() => Harness.All(page).OfType<CollectionView>().Single());
            // Each row as the renderer makes it from the item template.
            var prices = await AndroidHost.OnMain(() => levels.Items.Select(l =>
            {
                // Builds a row from the CollectionView's item template and binds it to the level.
                // The row's last label holds the price: £15.00, £25.00 and £35.00 in list order.
                var row = (View)list.ItemTemplate.CreateContent();
                row.BindingContext = l;
                return Harness.All(row).OfType<Label>().Last().Text;
            }).ToList());
            Assert.Equal(new[] { "£15.00", "£25.00", "£35.00" }, prices);
            // Setting SelectedItem stands in for a tap on the row. Single throws unless exactly
            // one title ends with the level name.
            await Harness.OnMain(() => list.SelectedItem = levels.Items.Single(l => l.Title.EndsWith(level)));
            var tickets = await Harness.Page<SelectTicketsPage>();
            await Harness.Until(() => ((SelectTicketsViewModel)tickets.BindingContext).Items.Count > 0);
            return tickets;
        }

        /// <summary>
        /// True only when a label with exactly this text is shown; the check runs on the main
        /// thread.
        /// </summary>
        static Task<bool> Visible(Page page, string text) =>
            AndroidHost.OnMain(() => Harness.All(page).OfType<Label>().Any(l => l.Text == text && Shows(l)));

        /// <summary>
        /// Shown only if each element up to the page is a visible VisualElement. A label inside a
        /// hidden StackLayout gives false, a label placed directly in a Page gives true, and
        /// reaching a null parent also counts as shown.
        /// </summary>
        static bool Shows(Element e) => e == null || e is Page || (e is VisualElement v && v.IsVisible && Shows(e.Parent));

        /// <summary>Taps the nearest view with a tap gesture around the label showing this text.</summary>
        static Task Tap(Page page, string text) => AndroidHost.OnMain(() =>
        {
            // Takes the first shown label with this text, then climbs parents to the nearest View
            // with a TapGestureRecognizer, so a label inside a tappable row taps the row.
            Element e = Harness.All(page).OfType<Label>().First(l => l.Text == text && Shows(l));
            while (!(e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
            {
                e = e.Parent;
            }
            var view = (View)e;
            // SendTapped raises the recognizer's command and Tapped handlers as a real tap would.
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
        });

        static Task Click(Page page, string text) => AndroidHost.OnMain(() =>
        {
            // Single demands exactly one shown, enabled button with this text; a disabled or
            // hidden button, or two matches, makes the call throw instead of clicking.
            var button = Harness.All(page).OfType<Button>().Single(b => b.Text == text && Shows(b) && b.IsEnabled);
            ((IButtonController)button).SendClicked();
        });
    }
}
