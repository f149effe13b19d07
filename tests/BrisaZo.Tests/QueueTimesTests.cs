/*
 * Exercises queue times, ride details, the ENSO choice page, paid ride booking and the waiting
 * page of a booked ride, each against a fresh logged-in app. Views are found by walking the visual
 * tree on the main thread. Cards are the items a BindableLayout made whose binding context is a
 * QueueTime. Texts gathers visible label and button texts, while Tap and Click run a tap gesture's
 * command or a button's click. Rides, waits, prices, guests and bookings come from the server
 * state after StartLoggedIn. Payment tests hook ServerApp.PaymentCreated to MarkPaid and unhook it
 * in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrisaZo.Communications;
using BrisaZo.Enums;
using BrisaZo.Host;
using BrisaZo.Models;
using BrisaZo.Server;
using BrisaZo.ViewModels;
using BrisaZo.ViewModels.QueueTimes;
using BrisaZo.Views.QueueTimes;
using BrisaZo.Views.SpeedyPass;
using Syncfusion.XForms.AvatarView;
using Xamarin.Forms;
using Xunit;

namespace BrisaZo.Tests
{
    public class QueueTimesTests
    {
        [Fact]
        public async Task QueueTimesShowRidesInOrderFilterAndRefresh()
        {
            await Harness.StartLoggedIn();
            var page = await OpenQueueTimes();
            // The expected order is the order shown, not alphabetical. Dragon Coaster shows only
            // its name and closure text: its wait and book buttons are hidden, so Texts skips
            // them.
            Assert.Equal(new[] { "Thunder Falls", "Sky Spinner", "Pirate Plunge", "Little Loop", "Dragon Coaster", "Mini Cups" }, await Rides(page));
            Assert.Subset(await Shows(() => Card(page, "Thunder Falls")), new HashSet<string> { "25 Minute(s)", "Book Speedy One - £6.00", "Book ENSO" });
            Assert.Equal(new HashSet<string> { "Dragon Coaster", "Closed for maintenance" }, await Shows(() => Card(page, "Dragon Coaster")));

            // The filter ignores case, so sKy keeps only Sky Spinner. Clearing it brings all six
            // back.
            await Harness.OnMain(() => Harness.All(page).OfType<Entry>().Single().Text = "sKy");
            Assert.Equal(new[] { "Sky Spinner" }, await Rides(page));
            await Harness.OnMain(() => Harness.All(page).OfType<Entry>().Single().Text = "");
            Assert.Equal(6, (await Rides(page)).Length);

            // The server's queue timer moves the waits and sends queues_updated; the shown minutes follow.
            await Harness.Until(() => !Texts(Card(page, "Thunder Falls")).Contains("25 Minute(s)"), 30);
            var minutes = (await ServiceClient.Shared.GetQueueTimes()).Single(x => x.Id == 1).QueueTimeMinutes;
            Assert.Contains(minutes + " Minute(s)", await Shows(() => Card(page, "Thunder Falls")));

            // A search typed while an update's redraws wait for the main thread: the redraws skip the rows it took away.
            var vm = (QueueTimesViewModel)page.BindingContext;
            // Completes once the search has been typed, so the test can wait for that off the main
            // thread.
            var typed = new TaskCompletionSource<bool>();
            await Harness.OnMain(() =>
            {
                // Snapshots the minutes of every ride except Sky Spinner, the one the search
                // keeps. Any value differing later shows that an update has taken new minutes.
                var before = vm.QueueTimes.Where(q => q.Ride != "Sky Spinner").ToDictionary(q => q, q => q.QueueTimeMinutes);
                // Re-posts itself to the main thread until a snapshot value differs. It then types
                // the search in the same main-thread turn as that check.
                void TypeOnceMoved()
                {
                    // Always queued again, so it runs between the update taking new minutes and its redraws.
                    if (before.All(x => x.Key.QueueTimeMinutes == x.Value))
                    {
                        Device.BeginInvokeOnMainThread(TypeOnceMoved);
                        return;
                    }
                    Harness.All(page).OfType<Entry>().Single().Text = "sky";
                    typed.SetResult(true);
                }
                TypeOnceMoved();
            });
            // WaitAsync limits this to 30 seconds and throws TimeoutException if no update
            // arrives.
            await typed.Task.WaitAsync(TimeSpan.FromSeconds(30));
            await Harness.Settled();
            // Only Sky Spinner may remain after the redraws, and no [unhandled] line may be
            // recorded.
            Assert.Equal(new[] { "Sky Spinner" }, await Rides(page));
            Assert.DoesNotContain(AndroidHost.Record, l => l.StartsWith("[unhandled]"));
        }

        [Fact]
        public async Task RideCardTapOpensDetailsWithWorkingBookButtons()
        {
            await Harness.StartLoggedIn();
            var page = await OpenQueueTimes();
            // Tap runs the card's tap-gesture command. The details must show the ride, its 25
            // minute queue and a 5 minute wait.
            await Harness.OnMain(() => Tap(Card(page, "Thunder Falls")));
            var details = await Harness.Page<QueueTimeDetailsPage>();
            Assert.Subset(await Shows(() => details), new HashSet<string> { "Thunder Falls", "25 Minute(s)", "5 Minute(s)" });

            // Click needs exactly one visible button with that text. Speedy One opens ride booking
            // with that type, and Book ENSO opens the ENSO choice for the same ride.
            await Harness.OnMain(() => Click(details, "Book Speedy One - £6.00"));
            Assert.Equal("Speedy One", (await Harness.Vm<RideBookingViewModel>()).BookingType);
            // Going back returns to the details page, whose buttons are still used by the next
            // click.
            await Harness.Go("..");
            await Harness.OnMain(() => Click(details, "Book ENSO"));
            Assert.Equal("Thunder Falls", (await Harness.Vm<EnsoBookingViewModel>()).QueueTime.Ride);
        }

        [Fact]
        public async Task EnsoChoiceOpensRideBookingAsEnsoOrVip()
        {
            await Harness.StartLoggedIn();
            var page = await OpenQueueTimes();
            // The choice page states both the current 25 minute queue and the 5 minute wait.
            await Harness.OnMain(() => Click(Card(page, "Thunder Falls"), "Book ENSO"));
            var enso = await Harness.Page<EnsoBookingPage>();
            var shown = await Shows(() => enso);
            Assert.Contains(shown, x => x.EndsWith("current queue time of 25 minute(s)."));
            Assert.Contains(shown, x => x.EndsWith("waiting only 5 minute(s)."));

            await Harness.OnMain(() => Click(enso, "Book ENSO VIP"));
            var vip = await Harness.Vm<RideBookingViewModel>();
            // Both choices book ride 101, the Thunder Falls card's ride, and differ only in
            // BookingType.
            Assert.Equal(("ENSO VIP", 101L), (vip.BookingType, vip.QueueTime.RideId));
            await Harness.Go("..");
            await Harness.OnMain(() => Click(enso, "Book ENSO"));
            var standard = await Harness.Vm<RideBookingViewModel>();
            Assert.Equal(("ENSO", 101L), (standard.BookingType, standard.QueueTime.RideId));
        }

        [Fact]
        public async Task PaidRideBookingIsFoundAndTheAppGoesOnToWaitingForEachType()
        {
            await Harness.StartLoggedIn();
            Action<string> pay = ServerApp.MarkPaid;
            ServerApp.PaymentCreated += pay;
            try
            {
                var vm = await RideBooking("Little Loop", "Book Speedy One - £3.00");
                // Groups first, then the guests with no active ride booking.
                Assert.Equal(new[] { "Guest Family", "Demo Guest", "Jo Guest", "Max Guest", "Demo Guest" }, vm.BookableItems.Select(x => x.FullName));
                // Each type books a different barcode. Each RideBooking call reopens the queue
                // times, so the guest list is loaded again after the previous booking.
                await BookPaid(vm, "BZG0001", RideBookingType.SpeedyOne);
                await BookPaid(await RideBooking("Little Loop", "Book ENSO", "Book ENSO"), "BZT100101", RideBookingType.Enso);
                await BookPaid(await RideBooking("Little Loop", "Book ENSO", "Book ENSO VIP"), "SP0001-V4", RideBookingType.EnsoVip);
            }
            finally
            {
                ServerApp.PaymentCreated -= pay;
            }
        }

        [Fact]
        public async Task RideBookingSelectionRulesAndUnpaidPaymentBooksNothing()
        {
            await Harness.StartLoggedIn();
            var vm = await RideBooking("Thunder Falls", "Book Speedy One - £6.00");
            // Taps on the guests (group, Demo with a Gold pass, Jo, Max): a group stands alone, items share one pass.
            async Task<string> Toggle(int item)
            {
                await Harness.Run(vm.ToggleSelectedCommand, vm.BookableItems[item]);
                return string.Join(",", vm.BookableItems.Where(x => x.IsSelected).Select(x => x.FullName));
            }

            // Jo then Max stay selected together, since single guests can share one booking.
            await Toggle(2);
            Assert.Equal("Jo Guest,Max Guest", await Toggle(3));
            // Choosing the group drops the guests, and choosing Demo drops the group. Jo after
            // Demo replaces Demo, since Demo's Gold pass is not shared. Toggling Jo again empties
            // the selection, so booking is disabled.
            Assert.Equal("Guest Family", await Toggle(0));
            Assert.Equal("Demo Guest", await Toggle(1));
            Assert.Equal("Jo Guest", await Toggle(2));
            Assert.Equal("", await Toggle(2));
            Assert.False(vm.CanBookRide);

            await Toggle(2);
            // Jo alone is selected again. With no MarkPaid hook the payment ends in failure and
            // the app stays on RideBookingPage.
            await Harness.Run(vm.BookRideCommand);
            await Harness.Seen("[browser] " + Harness.ServerUrl + "/api/app/v2/pay/");
            await Harness.Seen("[app link] bpbapp://payment/failure");
            await Harness.Page<RideBookingPage>();
            // Only bookings 1 and 2 are active, so the failed payment created none.
            Assert.Equal(new long[] { 1, 2 }, (await ServiceClient.Shared.GetActiveBooking()).Bookings.Select(x => x.SpId));
            // The failed payment leaves Book ride working.
            AndroidHost.ClearRecord();
            await Harness.Run(vm.BookRideCommand);
            await Harness.Seen("[app link] bpbapp://payment/failure");
        }

        [Fact]
        public async Task RideWaitingShowsTheBookingAndCollectsByRideQr()
        {
            var page = await WaitingForFirstBooking();
            // The date string must contain the current month and year followed by @, and it must
            // also be shown as a label.
            var date = ((RideWaitingViewModel)page.BindingContext).DateString;
            Assert.Contains($"{DateTime.Now:MMM yyyy} @", date);
            Assert.Subset(await Shows(() => page), new HashSet<string> { "Pirate Plunge", date, "Cancel" });
            // The avatar loads the ride's image from the server by URI, and the path ends with the
            // booked ride's id, 103.
            var image = await AndroidHost.OnMain(() => Harness.All(page).OfType<SfAvatarView>().Single().ImageSource);
            Assert.EndsWith("/api/app/v2/image/ride-103", ((UriImageSource)image).Uri.ToString());

            await AndroidHost.Scan("101");
            await Harness.OnMain(() => Click(page, "I am at the ride"));
            await Harness.Seen("[alert] Error: This booking is for Pirate Plunge.");
            await AndroidHost.Scan("103");
            await Harness.OnMain(() => Click(page, "I am at the ride"));
            await Harness.Page<RideGuestDetailsPage>();
            Assert.DoesNotContain((await ServiceClient.Shared.GetActiveBooking()).Bookings, x => x.SpId == 1);
        }

        [Fact]
        public async Task OperatorPinCollectsAndTheConfirmationShowsRideDateAndGuests()
        {
            var page = await WaitingForFirstBooking();
            // Answers queues the replies for the next prompts: 1111 is refused with an error, and
            // 2468 collects the booking.
            AndroidHost.Answers.Enqueue("1111");
            await Harness.OnMain(() => Click(page, "Operator PIN"));
            await Harness.Seen("[prompt] Enter PIN");
            await Harness.Seen("[alert] Error: The operator PIN is not correct.");

            AndroidHost.Answers.Enqueue("2468");
            await Harness.OnMain(() => Click(page, "Operator PIN"));
            // The confirmation lists the ride, a just-now collection time, a date with the current
            // month and year, and the booked guest.
            var confirmation = await Harness.Page<RideGuestDetailsPage>();
            var shown = await Shows(() => confirmation);
            Assert.Subset(shown, new HashSet<string> { "Pirate Plunge", "Collected just now", "Sam Guest" });
            Assert.Contains(shown, x => x.Contains($"{DateTime.Now:MMM yyyy} @"));
        }

        [Fact]
        public async Task CancelAsksThenCancelsTheBooking()
        {
            var page = await WaitingForFirstBooking();
            // The queued No answers the confirm alert. Waiting for its answered line ensures the
            // alert was closed before the booking is checked.
            AndroidHost.Answers.Enqueue("No");
            await Harness.OnMain(() => Click(page, "Cancel"));
            await Harness.Seen("[alert] Cancel: Are you sure?");
            await Harness.Seen("[answered] alert: No");
            Assert.Contains((await ServiceClient.Shared.GetActiveBooking()).Bookings, x => x.SpId == 1);

            AndroidHost.Answers.Enqueue("Yes, cancel");
            await Harness.OnMain(() => Click(page, "Cancel"));
            // Yes, cancel removes booking 1 and returns to the pass list.
            await Harness.Page<SelectPassesPage>();
            Assert.DoesNotContain((await ServiceClient.Shared.GetActiveBooking()).Bookings, x => x.SpId == 1);
        }

        static async Task<QueueTimesPage> OpenQueueTimes()
        {
            // Going to the dashboard first lets this work from any page, including after an
            // earlier booking.
            await Harness.Go("//DashboardPage");
            await Harness.Run((await Harness.Vm<DashboardViewModel>()).OpenCommand, "QueueTimesPage");
            var page = await Harness.Page<QueueTimesPage>();
            // Waits for all six cards, because they are drawn after the page opens.
            await Harness.Until(() => Cards(page).Count() == 6);
            return page;
        }

        // From the queue times: the card's button, then (for Enso) the choice page's button; waits for the guests.
        static async Task<RideBookingViewModel> RideBooking(string ride, string button, string choice = null)
        {
            var page = await OpenQueueTimes();
            await Harness.OnMain(() => Click(Card(page, ride), button));
            if (choice != null)
            {
                var enso = await Harness.Page<EnsoBookingPage>();
                await Harness.OnMain(() => Click(enso, choice));
            }
            var vm = await Harness.Vm<RideBookingViewModel>();
            // The guests load after the page opens, so waiting for the first one keeps tests from
            // reading an empty list.
            await Harness.Until(() => vm.BookableItems.Count > 0);
            return vm;
        }

        static async Task BookPaid(RideBookingViewModel vm, string barcode, RideBookingType type)
        {
            // Cleared so the success link that is seen belongs to this booking, not an earlier
            // call.
            AndroidHost.ClearRecord();
            await Harness.Run(vm.ToggleSelectedCommand, vm.BookableItems.Single(x => x.Barcode == barcode));
            await Harness.Run(vm.BookRideCommand);
            await Harness.Seen("[app link] bpbapp://payment/success");
            var booking = (await ServiceClient.Shared.GetActiveBooking()).Bookings.Single(x => x.Barcode == barcode);
            // The booking must carry the requested type and ride 104, Little Loop's id.
            Assert.Equal((type, 104L), (booking.SpeedyPassType, booking.RideId));
            var waiting = await Harness.Vm<RideWaitingViewModel>();
            await Harness.Until(() => waiting.RideName == "Little Loop");
            // The waiting page must show Little Loop and the booking just made.
            Assert.Equal(booking.SpId, waiting.SpId);
        }

        static async Task<RideWaitingPage> WaitingForFirstBooking()
        {
            await Harness.StartLoggedIn();
            await Harness.Run((await Harness.Vm<DashboardViewModel>()).OpenCommand, "SelectPassesPage");
            var passes = await Harness.Page<SelectPassesPage>();
            // Booking 1 is found among the pass-list items by its binding context and must be
            // drawn before it can be tapped.
            await Harness.Until(() => Items(passes).Any(v => (v.BindingContext as ActiveBooking)?.SpId == 1));
            await Harness.OnMain(() => Tap(Items(passes).Single(v => (v.BindingContext as ActiveBooking)?.SpId == 1)));
            var page = await Harness.Page<RideWaitingPage>();
            // RideName is filled after the page opens, so tests wait for it before reading the
            // view model.
            await Harness.Until(() => ((RideWaitingViewModel)page.BindingContext).RideName != null);
            return page;
        }

        /// <summary>
        /// The element is produced by a function so it is resolved on the main thread. Its visible
        /// texts come back as a set, which drops order and duplicates.
        /// </summary>
        static Task<HashSet<string>> Shows(Func<Element> e) => AndroidHost.OnMain(() => Texts(e()).ToHashSet());

        /// <summary>
        /// Ride names come back in display order, which is what order and filter checks compare.
        /// </summary>
        static Task<string[]> Rides(QueueTimesPage page) => AndroidHost.OnMain(() => Cards(page).Select(c => ((QueueTime)c.BindingContext).Ride).ToArray());

        // The views a BindableLayout made for its items.
        static IEnumerable<View> Items(Element page) => Harness.All(page).OfType<Layout<View>>().Where(l => BindableLayout.GetItemsSource(l) != null).SelectMany(l => l.Children);

        /// <summary>
        /// Only items bound to a QueueTime count as cards; other bindable layouts on the page are
        /// ignored.
        /// </summary>
        static IEnumerable<View> Cards(QueueTimesPage page) => Items(page).Where(v => v.BindingContext is QueueTime);

        /// <summary>
        /// Single throws if the ride is filtered out or shown twice.
        /// </summary>
        static View Card(QueueTimesPage page, string ride) => Cards(page).Single(v => ((QueueTime)v.BindingContext).Ride == ride);

        // The texts of the labels and buttons shown (inside no hidden view).
        static IEnumerable<string> Texts(Element e)
        {
            // A hidden element hides its whole subtree, so nothing below it is read.
            if (e is VisualElement v && !v.IsVisible)
            {
                return Enumerable.Empty<string>();
            }
            // A label yields its formatted text if set, otherwise its Text, and a button yields
            // its Text. Any other element adds nothing of its own, but its logical children are
            // still walked.
            var own = e is Label l ? l.FormattedText?.ToString() ?? l.Text : (e as Button)?.Text;
            return (own == null ? Enumerable.Empty<string>() : new[] { own }).Concat(((IElementController)e).LogicalChildren.SelectMany(Texts));
        }

        // A tap on the item: the command of the tap gesture inside it.
        static void Tap(View item)
        {
            // Exactly one tap gesture must exist in the item's tree, counting the item itself.
            var tap = Harness.All(item).OfType<View>().SelectMany(v => v.GestureRecognizers.OfType<TapGestureRecognizer>()).Single();
            tap.Command.Execute(tap.CommandParameter);
        }

        /// <summary>
        /// SendClicked raises the button's click. Only visible buttons count, so a hidden button
        /// with the same text does not break Single.
        /// </summary>
        static void Click(Element root, string text) => ((IButtonController)Harness.All(root).OfType<Button>().Single(b => b.Text == text && b.IsVisible)).SendClicked();
    }
}
