/*
 * Checks how the app starts: with no stored login, against a server that demands a newer version,
 * with a login kept in secure storage across a restart, and that every route opens its page.
 * Restarts go through AndroidHost.Reset and Start on the same server, and outcomes are read from
 * recorded [nav] and [alert] lines through Harness. The route test first fills the static
 * properties the pages read, then visits each route under //DashboardPage and waits until the
 * current page's type name equals it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrisaZo.Auth;
using BrisaZo.Host;
using BrisaZo.Models;
using BrisaZo.Models.PomVom;
using BrisaZo.ViewModels.SpeedyPass;
using BrisaZo.Views;
using BrisaZo.Views.Events;
using BrisaZo.Views.Photos;
using BrisaZo.Views.QueueTimes;
using BrisaZo.Views.SeasonPass;
using BrisaZo.Views.SpeedyPass;
using BrisaZo.Views.Tickets;
using BrisaZo.Views.Wallet;
using Xamarin.Essentials;
using Xunit;

namespace BrisaZo.Tests
{
    public class AppStartTests
    {
        [Fact]
        public async Task WithNoStoredLoginTheAppShowsTheLoginPage()
        {
            await Harness.StartApp();
            await Harness.Seen("[nav] //LoginPage");
        }

        [Fact]
        public async Task WhenTheServerRequiresANewerVersionTheAppSaysUpdateRequired()
        {
            await Harness.StartApp();
            await Harness.Seen("[nav] //LoginPage");
            // No update alert appears before the requirement is raised, so the later one comes
            // from the new requirement.
            Assert.False(Harness.Shown("Update required"));

            // The same server now requires more than the app's 1.0.0; the app starts again.
            BrisaZo.Server.ServerApp.RequireVersion("2.0.0");
            // Reset then Start runs the app's start-up again against the raised requirement.
            AndroidHost.Reset();
            AndroidHost.Start();
            // Left unanswered: answering opens the store and ends the process, as the app means.
            await Harness.Seen("[alert] Update required: You must update");
        }

        [Fact]
        public async Task WithAStoredLoginTheAppShowsTheDashboard()
        {
            await Harness.StartLoggedIn();
            // The keys under which the app is expected to keep its login; their values are read
            // before the reset so they can be written back.
            var keys = new[] { "auth_token", "user_id", "email_address" };
            var stored = new List<string>();
            foreach (var key in keys)
            {
                stored.Add(await SecureStorage.GetAsync(key));
            }
            // The stored token must match the one in memory, so the restart restores this very
            // login.
            Assert.Equal(AuthService.Shared.AuthToken, stored[0]);
            // The process ends: the app's memory goes, the device's secure storage stays.
            AndroidHost.Reset();
            // Writing the saved values back after Reset is what carries them across the restart
            // here.
            for (var i = 0; i < keys.Length; i++)
            {
                await SecureStorage.SetAsync(keys[i], stored[i]);
            }
            AndroidHost.Start();
            await Harness.Seen("[nav] //DashboardPage");
            // The dashboard must come up directly, with no login page on the way.
            Assert.False(Harness.Shown("[nav] //LoginPage"));
        }

        [Fact]
        public async Task EveryRouteOpensItsPage()
        {
            await Harness.StartLoggedIn();
            // Pages that take input read it from static properties, so sample values are set for
            // all of them before any route is visited.
            var ticket = new TicketClaim { Reference = "BZ1001", PassNumber = "100101", Barcode = "BZT100101", FirstName = "Demo", LastName = "Guest", FullName = "Demo Guest", TicketDate = DateTime.Today, Image = new byte[0] };
            var context = new TicketClaimContext { FirstName = "Demo", Reference = "BZ1001", TotalTickets = 3, ClaimedTickets = 3 };
            var queueTime = new QueueTime { Id = 1, RideId = 101, Ride = "Thunder Falls", QueueTimeMinutes = 25, IsOpen = true, IsEnabled = true };
            var booking = new ActiveBooking { SpId = 2, Barcode = "BZT100103", RideId = 102, RideName = "Sky Spinner", StReference = "ST2", IsEnso = true, RideDateTime = DateTime.Now.AddMinutes(10) };
            var attraction = new Attraction { Code = "T", Name = "Thunder Falls" };
            ClaimStepTwoPage.Context = ClaimStepThreePage.Context = ClaimStepFourPage.Context = context;
            TicketSetupPage.Context = ticket;
            GroupViewPage.Group = new Group { Barcode = "BZG0001", Name = "Guest Family", Members = new List<TicketClaim> { ticket } };
            SelectRidePage.ETicket = new ETicket { Barcode = "BZT100101", LevelId = 3, FullName = "Demo Guest" };
            BookingDetailsPage.ActiveBooking = RideGuestDetailsPage.ActiveBooking = booking;
            EventDetailsPage.Event = new Event { Name = "Pirate Parade", Time = "12:00", BgColourString = "#FFFFFF", TextColourString = "#000000" };
            // One queue time serves the three pages that read it.
            QueueTimeDetailsPage.QueueTime = EnsoBookingPage.QueueTime = RideBookingPage.QueueTime = queueTime;
            RideWaitingPage.Reference = "ST2";
            RideWaitingPage.SpId = 2;
            RideGuestDetailsPage.RideBookingDetails = new RideBookingDetails { RideName = "Pirate Plunge", Guests = new List<RideBookingGuest>() };
            // The purchase page is given an address on the test server itself.
            PurchasePage.PurchaseUrl = Harness.ServerUrl + "/api/app/v2/pay/0";
            SelectTicketsPage.SpeedyPassLevel = new SpeedyPassLevel { LevelId = 1, Title = "Bronze", Price = 15 };
            SelectDatePage.SeasonPass = new Models.SeasonPass { PassNo = "SP0001", FullName = "Demo Guest", ValidUntil = DateTime.Today.AddYears(1) };
            EnterCodePage.Attraction = ConfirmAddPhotoPage.Attraction = attraction;
            ConfirmAddPhotoPage.MediaItem = new MediaItem { MediaId = "M1001", AttractionCode = "T", Date = DateTime.Today };
            var routes = new[]
            {
                "ClaimETicketPage", "ClaimStepOnePage", "ClaimStepTwoPage", "ClaimStepThreePage", "ClaimStepFourPage", "TicketSetupPage",
                "CommunicationPreferencesPage", "WalletHomePage", "CreateGroupPage", "GroupViewPage", "SelectPassesPage", "SelectRidePage",
                "EventListPage", "EventDetailsPage", "QueueTimesPage", "QueueTimeDetailsPage", "EnsoBookingPage",
                "RideBookingPage", "PurchasePage", "RideWaitingPage", "RideGuestDetailsPage", "SpeedyPassLevelsPage", "SelectTicketsPage",
                "SeasonPassListPage", "SelectDatePage", "NotificationListPage", "PhotosDashboardPage", "PhotosIndexPage", "ScanQrCodePage",
                "EnterCodePage", "SelectAttractionPage", "ConfirmAddPhotoPage", "BookingDetailsPage"
            };
            foreach (var route in routes)
            {
                await Harness.Go("//DashboardPage/" + route);
                // The wait compares the page class name with the route, so each route here must be
                // named after its page class.
                await Harness.Until(() => AndroidHost.CurrentPage?.GetType().Name == route);
            }
            // The countdown's timer stops when its page closes.
            await Harness.Until(() => AndroidHost.CurrentPage.BindingContext is BookingDetailsViewModel vm && !vm.IsLoading);
            await Harness.Go("..");
        }
    }
}
