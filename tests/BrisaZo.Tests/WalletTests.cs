/*
 * Tests for the wallet and ticket-claim flows. Each starts from a logged-in app, drives view
 * models through their commands, and checks both the rendered pages and the server's state.
 * Alerts, sheets, toasts and navigation show up as lines in AndroidHost.Record and are answered
 * through AndroidHost.Answer or the queued AndroidHost.Answers. CrossMedia.PendingFiles supplies
 * the files the camera or picker returns. The claim helpers follow the steps in order: step one
 * takes reference and booker name, step two the ticket count, step three one setup page per
 * ticket, then step four or a closing toast.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrisaZo.Communications;
using BrisaZo.Host;
using BrisaZo.Models;
using BrisaZo.ViewModels;
using BrisaZo.ViewModels.Tickets;
using BrisaZo.ViewModels.Wallet;
using BrisaZo.Views.Tickets;
using BrisaZo.Views.Wallet;
using Plugin.Media;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xunit;

namespace BrisaZo.Tests
{
    public class WalletTests
    {
        /// <summary>
        /// The wallet shows six seeded tickets and one group. A visit booked elsewhere adds a
        /// seventh while the page stays open.
        /// </summary>
        [Fact]
        public async Task WalletShowsTicketsWithQrCodesAndGroupsAndReloadsOnTicketCreated()
        {
            await Harness.StartLoggedIn();
            var page = await OpenWallet();
            var vm = (WalletViewModel)page.BindingContext;
            await Harness.Until(() => vm.Tickets.Count == 6 && vm.Groups.Count == 1);

            var qr = await AndroidHost.OnMain(() =>
            {
                var cards = ((StackLayout)page.FindByName<SfRotator>("carousel").Content).Children;
                // Each ticket becomes one child of the carousel's StackLayout, so six tickets give
                // six cards.
                Assert.Equal(6, cards.Count);
                Assert.Contains(Labels(page), l => l.Text == "Guest Family");
                Assert.True(Harness.All(page).OfType<Button>().Single(b => b.Text == "Create a group").IsVisible);
                // The season-pass card's white label stands on a dark card.
                var seasonPass = (Frame)((StackLayout)cards.Single(c => ((TicketClaim)c.BindingContext).IsSeasonPass)).Children[0];
                // A luminosity between 0 and 0.3 means a dark card, so the white label stays
                // readable.
                Assert.InRange(seasonPass.BackgroundColor.Luminosity, 0, 0.3);
                // Returned from the main-thread block so the image stream is read outside it.
                return cards[0].FindByName<Image>("BarcodeImageView").Source;
            });
            var png = new byte[4];
            (await ((StreamImageSource)qr).Stream(CancellationToken.None)).Read(png, 0, 4);
            // The PNG file signature holds "PNG" in bytes 1 to 3, so the QR image is produced as
            // PNG data.
            Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));

            // Another device books a season pass visit: the server pushes ticket_created.
            await AndroidHost.OnMain(() => ServiceClient.Shared.BookSeasonPassVisit(new SeasonPass { PassNo = "SP0001" }, new SeasonPassDate { Id = 1 }));
            await Harness.Until(() => vm.Tickets.Count == 7);
        }

        /// <summary>
        /// Claims booking BZ2001 for two people and sets up each ticket. At step four it attaches a
        /// pass, detaches it, then opens the sheet again and dismisses it.
        /// </summary>
        [Fact]
        public async Task ClaimingABookingWithPassesRunsStepsOneToFourAndAttachesAndDetachesAPass()
        {
            await Harness.StartLoggedIn();
            var wallet = await OpenWallet();
            await Harness.Run(((WalletViewModel)wallet.BindingContext).ClaimCommand);
            await StepsOneAndTwo("BZ2001", "Olivia", 2);

            var three = await Harness.Vm<ClaimStepThreeViewModel>();
            // Tickets not yet set up show numbered placeholders, which are replaced by the name
            // once saved.
            await Harness.Until(() => three.TicketClaims.Select(t => t.Placeholder).SequenceEqual(new[] { "Person 1", "Person 2" }));
            await SetUpTicket(three, 0, "Olivia", "Stone");
            await Harness.Until(() => three.TicketClaims[0].Placeholder == "Olivia Stone" && three.TicketClaims[0].IsClaimed);
            await Harness.Run(three.NextCommand);
            // Next with one of two tickets unclaimed only warns and stays on step three.
            await Harness.Seen("[alert] Warning: Please claim all selected tickets to continue.");
            await SetUpTicket(three, 1, "Ben", "Stone");
            await Harness.Until(() => three.TicketClaims.All(t => t.IsClaimed));
            await Harness.Run(three.NextCommand);

            var four = await Harness.Vm<ClaimStepFourViewModel>();
            // Two ticket rows and three passes free to attach.
            await Harness.Until(() => four.SpeedyPasses.Count == 2 && four.NumberOfSpeedyPasses == 3);
            await Harness.Run(four.ToggleSpeedyPassCommand, four.SpeedyPasses[0]);
            await Harness.Seen("[sheet] Attach Speedy Pass");
            Assert.True(await AndroidHost.Answer("Speedy Pass Silver"));
            // Attaching uses one free pass (3 becomes 2), and the server marks Silver as attached.
            await Harness.Until(() => four.SpeedyPasses[0].HasSpeedyPass && four.NumberOfSpeedyPasses == 2);
            var passes = await AndroidHost.OnMain(() => ServiceClient.Shared.GetSpeedyPasses("BZ2001"));
            Assert.True(passes.SpeedyPasses.Single(p => p.Description == "Speedy Pass Silver").IsAttached);

            await Harness.Run(four.ToggleSpeedyPassCommand, four.SpeedyPasses[0]);
            // Toggling an attached row detaches the pass and brings the free count back to 3.
            await Harness.Until(() => !four.SpeedyPasses[0].HasSpeedyPass && four.NumberOfSpeedyPasses == 3);
            // The back button dismisses the sheet: nothing is attached.
            AndroidHost.ClearRecord();
            await Harness.Run(four.ToggleSpeedyPassCommand, four.SpeedyPasses[0]);
            await Harness.Seen("[sheet] Attach Speedy Pass");
            // "back" answers the sheet as the hardware back button would.
            Assert.True(await AndroidHost.Answer("back"));
            await Harness.Settled();
            Assert.DoesNotContain(AndroidHost.Record, l => l.StartsWith("[unhandled]"));
            Assert.True(await AndroidHost.OnMain(() => !four.SpeedyPasses[0].HasSpeedyPass && four.NumberOfSpeedyPasses == 3));
            // Cleared again so Nav can match only the navigation caused by Next.
            AndroidHost.ClearRecord();
            await Harness.Run(four.NextCommand);
            await Nav("//DashboardPage");
        }

        /// <summary>
        /// Claims BZ2002 for one ticket from ClaimETicketPage, passing through the setup page's
        /// warnings in their order: first name, last name, photo.
        /// </summary>
        [Fact]
        public async Task ClaimETicketPageClaimsABookingWithoutPassesAfterTheSetupWarnings()
        {
            await Harness.StartLoggedIn();
            await Harness.Go("ClaimETicketPage");
            await Harness.Page<ClaimETicketPage>();
            await StepsOneAndTwo("BZ2002", "Noah", 1);
            var three = await Harness.Vm<ClaimStepThreeViewModel>();
            await Harness.Until(() => three.TicketClaims.Count == 1);

            await Harness.Run(three.DisplayTicketSetupCommand, three.TicketClaims[0]);
            var setup = await Harness.Vm<TicketSetupViewModel>();
            await Harness.Run(setup.SaveCommand);
            await Harness.Seen("[alert] Warning: Please enter a first name for this ticket");
            await Harness.OnMain(() => setup.FirstName = "Noah");
            await Harness.Run(setup.SaveCommand);
            await Harness.Seen("[alert] Warning: Please enter a last name for this ticket");
            await Harness.OnMain(() => setup.LastName = "Reed");
            await Harness.Run(setup.SaveCommand);
            await Harness.Seen("[alert] Warning: Please take a photo for this ticket");
            // Cancel on the photo sheet leaves the camera closed.
            CrossMedia.PendingFiles.Enqueue(Path.Combine(Path.GetTempPath(), "brisazo-not-taken.png"));
            AndroidHost.Answers.Enqueue("Cancel");
            await Harness.Run(setup.TakePhotoCommand);
            await Harness.Seen("[sheet] Assign photo");
            await Harness.Settled();
            // The file is still queued, so nothing took it; it is then removed so TakePhoto's file
            // is the next one handed back.
            Assert.Single(CrossMedia.PendingFiles);
            Assert.DoesNotContain(AndroidHost.Record, l => l.StartsWith("[unhandled]"));
            CrossMedia.PendingFiles.Clear();
            await TakePhoto(setup, "Take photo");
            await Harness.Run(setup.SaveCommand);

            // Save returns to step three, so its view model is fetched again.
            three = await Harness.Vm<ClaimStepThreeViewModel>();
            await Harness.Until(() => three.TicketClaims[0].IsClaimed);
            AndroidHost.ClearRecord();
            await Harness.Run(three.NextCommand);
            // A booking without passes skips step four: Next shows a thank-you toast and goes to
            // the dashboard.
            await Harness.Seen("[toast] Thank you for claiming your eTickets!");
            await Nav("//DashboardPage");
        }

        /// <summary>
        /// Step one warns in this order: empty reference, blank first name, a name not matching the
        /// booking, and a booking whose tickets are all claimed.
        /// </summary>
        [Fact]
        public async Task ClaimStepOneWarnsOnEmptyFieldsWrongNameAndAFullyClaimedBooking()
        {
            await Harness.StartLoggedIn();
            await Harness.Go("ClaimStepOnePage");
            var one = await Harness.Vm<ClaimStepOneViewModel>();
            await Harness.Run(one.RegisterCommand);
            await Harness.Seen("[alert] Warning: Please enter a valid reference");
            // A single space counts as no first name.
            await Harness.OnMain(() => { one.Reference = "BZ2004"; one.FirstName = " "; });
            await Harness.Run(one.RegisterCommand);
            await Harness.Seen("[alert] Warning: Please enter the first name of the booker");
            await Harness.OnMain(() => one.FirstName = "Noah");
            await Harness.Run(one.RegisterCommand);
            // BZ2004 is not booked under Noah, so the server's error is shown.
            await Harness.Seen("[alert] Error: No booking matches that reference and first name.");
            await Harness.OnMain(() => one.FirstName = "Liam");
            await Harness.Run(one.RegisterCommand);
            await Harness.Seen("[alert] Warning: All tickets have already been claimed");
            await Harness.Settled();
            // After the last warning the app is still on step one.
            await Harness.Page<ClaimStepOnePage>();
        }

        [Fact]
        public async Task CreatingAGroupShowsItInTheWallet()
        {
            await Harness.StartLoggedIn();
            var wallet = await OpenWallet();
            var walletVm = (WalletViewModel)wallet.BindingContext;
            await Harness.Until(() => walletVm.Groups.Count == 1);
            await Harness.Run(walletVm.CreateGroupCommand);
            var page = await Harness.Page<CreateGroupPage>();
            var vm = (CreateGroupViewModel)page.BindingContext;
            // Three group leaders are offered.
            await Harness.Until(() => vm.GroupLeaders.Count == 3);

            var combo = await AndroidHost.OnMain(() => Harness.All(page).OfType<SfComboBox>().Single());
            await Harness.OnMain(() => Harness.All(page).OfType<Entry>().Single().Text = "Ab");
            // With the two-letter name "Ab" the leader picker stays hidden; "Thrill Team" is long
            // enough to show it.
            Assert.False(await AndroidHost.OnMain(() => combo.IsVisible));
            await Harness.OnMain(() => Harness.All(page).OfType<Entry>().Single().Text = "Thrill Team");
            await Harness.OnMain(() => combo.SelectedItem = vm.GroupLeaders.First(l => l.FullName == "Demo Guest"));
            // Picking Demo Guest as leader lists two possible members, and the group cannot be
            // created until one of them is chosen.
            await Harness.Until(() => vm.GroupMembers.Count == 2 && !vm.CanCreateGroup);
            await Harness.Run(vm.ToggleGroupMemberCommand, vm.GroupMembers.First(m => m.FullName == "Sam Guest"));
            Assert.True(await AndroidHost.OnMain(() => Harness.All(page).OfType<Button>().Single(b => b.Text == "Create group").IsVisible));
            // The command is run directly once the button has been checked as visible.
            await Harness.Run(vm.CreateGroupCommand);

            await Harness.Page<WalletHomePage>();
            // Back on the wallet, the new two-member group appears both in the view model and as a
            // visible label.
            await Harness.Until(() => walletVm.Groups.Any(g => g.Name == "Thrill Team" && g.Members.Count == 2));
            await Harness.Until(() => Labels(wallet).Any(l => l.Text == "Thrill Team"));
        }

        [Fact]
        public async Task TappingAGroupOpensItsGroupViewPage()
        {
            await Harness.StartLoggedIn();
            var wallet = await OpenWallet();
            await Harness.Until(() => Labels(wallet).Any(l => l.Text == "Guest Family"));
            await Harness.OnMain(() =>
            {
                var frame = Harness.All(wallet).OfType<Frame>().First(f => f.BindingContext is Group);
                var tap = (TapGestureRecognizer)frame.GestureRecognizers.Single();
                // The group card's single tap recognizer is run through its command and parameter,
                // opening that group's page.
                tap.Command.Execute(tap.CommandParameter);
            });
            var page = await Harness.Page<GroupViewPage>();
            var texts = await AndroidHost.OnMain(() => Labels(page).Select(l => l.Text).ToList());
            Assert.Contains("Guest Family", texts);
            Assert.Contains("2 members", texts);
            Assert.Contains("Jo Guest", texts);
            // Guest Family's page shows its member count and both members.
            Assert.Contains("Max Guest", texts);
        }

        /// <summary>
        /// Opens the wallet from the dashboard and waits for the app to settle, leaving count
        /// checks to the caller.
        /// </summary>
        static async Task<WalletHomePage> OpenWallet()
        {
            var dashboard = await Harness.Vm<DashboardViewModel>();
            await Harness.Run(dashboard.OpenCommand, "WalletHomePage");
            var page = await Harness.Page<WalletHomePage>();
            await Harness.Settled();
            return page;
        }

        // Step one with the reference and name, then step two picking the count in its Picker.
        static async Task StepsOneAndTwo(string reference, string firstName, int count)
        {
            // Reference, name and the register command run in one main-thread action, so the
            // command sees both values.
            var one = await Harness.Vm<ClaimStepOneViewModel>();
            await Harness.OnMain(() =>
            {
                one.Reference = reference;
                one.FirstName = firstName;
                one.RegisterCommand.Execute(null);
            });
            var two = await Harness.Page<ClaimStepTwoPage>();
            // The Picker's items are counts, so SelectedItem is set to the integer itself.
            await Harness.OnMain(() => Harness.All(two).OfType<Picker>().Single().SelectedItem = count);
            await Harness.Run(((ClaimStepTwoViewModel)two.BindingContext).RegisterCommand);
        }

        /// <summary>
        /// Opens setup for the ticket at index, fills in both names, takes a photo from the library
        /// and saves, returning once back on step three.
        /// </summary>
        static async Task SetUpTicket(ClaimStepThreeViewModel three, int index, string firstName, string lastName)
        {
            await Harness.Run(three.DisplayTicketSetupCommand, three.TicketClaims[index]);
            var setup = await Harness.Vm<TicketSetupViewModel>();
            await Harness.OnMain(() =>
            {
                setup.FirstName = firstName;
                setup.LastName = lastName;
            });
            await TakePhoto(setup, "Choose from library");
            await Harness.Run(setup.SaveCommand);
            await Harness.Page<ClaimStepThreePage>();
            await Harness.Settled();
        }

        // The picker or camera hands back a small image file; the "Assign photo" sheet is answered.
        static async Task TakePhoto(TicketSetupViewModel setup, string choice)
        {
            // Each call rewrites the same temporary path.
            var path = Path.Combine(Path.GetTempPath(), "brisazo-wallet-photo.png");
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            // The file and the sheet answer must be queued before the command shows the "Assign
            // photo" sheet.
            CrossMedia.PendingFiles.Enqueue(path);
            AndroidHost.Answers.Enqueue(choice);
            await Harness.Run(setup.TakePhotoCommand);
            // Photo is set only after the chosen source hands back the file.
            await Harness.Until(() => setup.Photo != null);
        }

        /// <summary>
        /// Waits up to 15 seconds for a record line of "[nav] " followed by the location.
        /// </summary>
        static Task<string> Nav(string location) =>
            AndroidHost.WaitFor(l => l == "[nav] " + location, TimeSpan.FromSeconds(15));

        /// <summary>
        /// Checks only each label's own IsVisible, not its ancestors', unlike Shows in the Speedy
        /// Pass tests.
        /// </summary>
        static List<Label> Labels(Element root) => Harness.All(root).OfType<Label>().Where(l => l.IsVisible).ToList();
    }
}
