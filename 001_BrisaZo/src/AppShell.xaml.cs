/*
 * Builds the app's root Shell and registers extra named routes for pages that are pushed onto the
 * navigation stack rather than shown through the Shell's own visual hierarchy. Each registration
 * maps a string to a page type, so navigating to that string creates an instance of that page
 * type. The using directives bring each feature area's page types into scope for these
 * registrations.
 */
using BrisaZo.Views;
using BrisaZo.Views.Events;
using BrisaZo.Views.Notifications;
using BrisaZo.Views.Photos;
using BrisaZo.Views.Preferences;
using BrisaZo.Views.QueueTimes;
using BrisaZo.Views.SeasonPass;
using BrisaZo.Views.SpeedyPass;
using BrisaZo.Views.Tickets;
using BrisaZo.Views.Wallet;
using Xamarin.Forms;

namespace BrisaZo
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            // Loads the Shell's XAML first, so the visual hierarchy it declares exists before the
            // extra routes are added alongside it.
            InitializeComponent();

            // Each route string here matches its page class name. Navigation calls must use
            // exactly the same string, because routes are looked up by name and a misspelled one
            // matches no registration.
            Routing.RegisterRoute("ClaimETicketPage", typeof(ClaimETicketPage));
            Routing.RegisterRoute("ClaimStepOnePage", typeof(ClaimStepOnePage));

            Routing.RegisterRoute("ClaimStepTwoPage", typeof(ClaimStepTwoPage));
            Routing.RegisterRoute("ClaimStepThreePage", typeof(ClaimStepThreePage));
            Routing.RegisterRoute("ClaimStepFourPage", typeof(ClaimStepFourPage));
            Routing.RegisterRoute("TicketSetupPage", typeof(TicketSetupPage));
            Routing.RegisterRoute("CommunicationPreferencesPage", typeof(CommunicationPreferencesPage));

            // Registrations are grouped by feature area, with blank lines between groups. A new
            // page reached by navigating to its route name needs its own line here before that
            // navigation can find it.
            Routing.RegisterRoute("WalletHomePage", typeof(WalletHomePage));
            Routing.RegisterRoute("CreateGroupPage", typeof(CreateGroupPage));
            Routing.RegisterRoute("GroupViewPage", typeof(GroupViewPage));

            Routing.RegisterRoute("SelectPassesPage", typeof(SelectPassesPage));
            Routing.RegisterRoute("SelectRidePage", typeof(SelectRidePage));
            Routing.RegisterRoute("BookingDetailsPage", typeof(BookingDetailsPage));

            Routing.RegisterRoute("EventListPage", typeof(EventListPage));
            Routing.RegisterRoute("EventDetailsPage", typeof(EventDetailsPage));

            Routing.RegisterRoute("QueueTimesPage", typeof(QueueTimesPage));
            Routing.RegisterRoute("QueueTimeDetailsPage", typeof(QueueTimeDetailsPage));
            Routing.RegisterRoute("EnsoBookingPage", typeof(EnsoBookingPage));
            Routing.RegisterRoute("RideBookingPage", typeof(RideBookingPage));
            Routing.RegisterRoute("PurchasePage", typeof(PurchasePage));
            Routing.RegisterRoute("RideWaitingPage", typeof(RideWaitingPage));
            Routing.RegisterRoute("RideGuestDetailsPage", typeof(RideGuestDetailsPage));

            Routing.RegisterRoute("SpeedyPassLevelsPage", typeof(SpeedyPassLevelsPage));
            Routing.RegisterRoute("SelectTicketsPage", typeof(SelectTicketsPage));

            Routing.RegisterRoute("SeasonPassListPage", typeof(SeasonPassListPage));
            Routing.RegisterRoute("SelectDatePage", typeof(SelectDatePage));

            Routing.RegisterRoute("NotificationListPage", typeof(NotificationListPage));

            Routing.RegisterRoute("PhotosDashboardPage", typeof(PhotosDashboardPage));
            Routing.RegisterRoute("PhotosIndexPage", typeof(PhotosIndexPage));

            // Scanning and typed entry of a code are registered as two separate routes, so each
            // can be reached on its own.
            Routing.RegisterRoute("ScanQrCodePage", typeof(ScanQrCodePage));
            Routing.RegisterRoute("EnterCodePage", typeof(EnterCodePage));

            Routing.RegisterRoute("SelectAttractionPage", typeof(SelectAttractionPage));
            Routing.RegisterRoute("ConfirmAddPhotoPage", typeof(ConfirmAddPhotoPage));
        }
    }
}
