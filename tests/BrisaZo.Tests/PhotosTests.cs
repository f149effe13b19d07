/*
 * Drives the photo section of the app end to end through Harness. Each test starts a fresh server
 * and app and logs in. It then opens the photo dashboard through OpenPhotos, or the photo list
 * through OpenMyPhotos. From there it runs view-model commands on the main thread and waits for
 * record lines, pages or view-model state. Assertions read view-model collections, the visual tree
 * of the page shown, or the server directly through the shared photo client. Tests that expect a
 * paid outcome hook ServerApp.PaymentCreated to MarkPaid and unhook it in finally, so later tests
 * still get the failure path.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrisaZo.Communications.PomVom;
using BrisaZo.Host;
using BrisaZo.Server;
using BrisaZo.ViewModels;
using BrisaZo.ViewModels.Photos;
using BrisaZo.Views;
using BrisaZo.Views.Photos;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;
using PhotoItem = BrisaZo.ViewModels.Photos.PhotosIndexViewModel.PhotoItem;

namespace BrisaZo.Tests
{
    public class PhotosTests
    {
        /// <summary>
        /// This is the record line written when navigation reaches the photo list from the photo
        /// dashboard. Tests that end on the photo list wait for it.
        /// </summary>
        const string MyPhotosShown = "[nav] //DashboardPage/PhotosDashboardPage/PhotosIndexPage";

        [Fact]
        public async Task DashboardGetsThePhotoAccountAndItsTilesOpenTheirPages()
        {
            var vm = await OpenPhotos();
            await Harness.Run(vm.ViewPhotosCommand);
            await Harness.Page<PhotosIndexPage>();
            await Harness.Go("..");
            await Harness.Run(vm.ScanQrCommand);
            await Harness.Page<ScanQrCodePage>();
            await Harness.Go("..");
            await Harness.Run(vm.EnterCodeCommand);
            await Harness.Page<SelectAttractionPage>();
            await Harness.Go("..");
            // The three back-navigations must land on the photo dashboard again before Help runs.
            // Help opens the help page in the browser instead of navigating.
            await Harness.Page<PhotosDashboardPage>();
            await Harness.Run(vm.HelpCommand);
            await Harness.Seen("[browser] https://support.pomvom.com/");

            // The ride list cannot be had: the app says so.
            await Harness.StopServer();
            // With the server stopped, the page still opens and an error alert appears. No record
            // line starting with [unhandled] may appear.
            await Harness.Run(vm.EnterCodeCommand);
            await Harness.Page<SelectAttractionPage>();
            await Harness.Seen("[alert] Error: ");
            Assert.DoesNotContain(AndroidHost.Record, l => l.StartsWith("[unhandled]"));
        }

        [Fact]
        public async Task DashboardSaysSoAndGoesBackWhenThePhotoAccountCannotBeHad()
        {
            await Harness.StartLoggedIn();
            var dashboard = await Harness.Vm<DashboardViewModel>();
            // The server is gone: the account call fails.
            await Harness.StopServer();
            // OpenCommand takes the route name as its parameter. With no server the account lookup
            // fails, the alert names the photo account, and the app ends on the dashboard page.
            await Harness.Run(dashboard.OpenCommand, "PhotosDashboardPage");
            await Harness.Seen("[alert] Request failed: Unable to access your photo account");
            await Harness.Page<DashboardPage>();
        }

        [Fact]
        public async Task MyPhotosShowsThePhotosPageByPageAndTheAccountPopupItsCode()
        {
            var vm = await OpenMyPhotos();
            // Each item is rendered as date, display code and ride name. This makes the first item
            // checkable as today's Pirate Plunge photo.
            var shown = await AndroidHost.OnMain(() => vm.PhotoItems.Select(p => $"{p.DateString} {p.DisplayCode} {p.AttractionName}").ToList());
            // The first fetch gives five photos. After the threshold event the count reaches
            // seven, so the rest comes from a further page request.
            Assert.Equal(5, shown.Count);
            Assert.Equal(DateTime.Today.ToString("MMM d, yyyy") + " P-1003 Pirate Plunge", shown[0]);

            // Near the end of the list the CollectionView asks for the next page.
            var page = await Harness.Page<PhotosIndexPage>();
            // This raises the same event the view raises when scrolling nears the end. The page's
            // Content must be a Grid holding exactly one CollectionView.
            await Harness.OnMain(() => ((Grid)page.Content).Children.OfType<CollectionView>().Single().SendRemainingItemsThresholdReached());
            await Harness.Until(() => vm.PhotoItems.Count == 7);

            await Harness.Run(vm.AccountCommand);
            // The popup is looked up by name on the page. The wait needs it both open and with
            // content set before that content is read.
            var popup = page.FindByName<SfPopupLayout>("popupLayout");
            await Harness.Until(() => popup.IsOpen && popup.PopupView.Content != null);
            // The popup content is a StackLayout whose second child holds a barcode image and a
            // label. Both must show the account id that OpenPhotos waited for.
            var views = await AndroidHost.OnMain(() => ((StackLayout)((StackLayout)popup.PopupView.Content).Children[1]).Children.ToList());
            Assert.Equal("PV0001", ((ZXingBarcodeImageView)views[0]).BarcodeValue);
            Assert.Equal("PV0001", ((Label)views[1]).Text);
        }

        [Fact]
        public async Task AScannedQrCodeLinksItsPhotosAndOpensMyPhotos()
        {
            var vm = await OpenPhotos();
            await Harness.Run(vm.ScanQrCommand);
            await Harness.Page<ScanQrCodePage>();
            // Scan hands the code to the scanner page. Success shows as navigation to the photo
            // list, then photos M2001 and M2002 must appear in it.
            await AndroidHost.Scan("BZQR0002");
            await Harness.Seen(MyPhotosShown);
            var photos = await Harness.Vm<PhotosIndexViewModel>();
            await Harness.Until(() => photos.PhotoItems.Any(p => p.MediaItem.MediaId == "M2001") && photos.PhotoItems.Any(p => p.MediaItem.MediaId == "M2002"));
        }

        [Fact]
        public async Task AnUnknownTypedCodeShowsTheErrorAndLeavesTheScanner()
        {
            var vm = await OpenPhotos();
            await Harness.Run(vm.ScanQrCommand);
            var page = await Harness.Page<ScanQrCodePage>();
            // This is the typed-code path. The single Entry inside the scroll view's StackLayout
            // gets the code, and the page's ScanCommand runs with no scan.
            await Harness.OnMain(() => ((StackLayout)((ScrollView)page.Content).Content).Children.OfType<Entry>().Single().Text = "BZQR9999");
            await Harness.Run(((ScanQrCodeViewModel)page.BindingContext).ScanCommand);
            await Harness.Seen("[alert] Error: ");
            // After the error alert the scanner page is left and the photo dashboard shows again.
            await Harness.Page<PhotosDashboardPage>();
        }

        [Fact]
        public async Task ARideAndATypedCodeLinkOnePhotoAndOpenMyPhotos()
        {
            var entry = await EnterCodeFor("pirate");
            // Typing one lower-case letter shows that the entry upper-cases input and adds a dash
            // after the first letter: p becomes P-.
            await Harness.OnMain(() => entry.Text = "p");
            Assert.Equal("P-", await AndroidHost.OnMain(() => entry.Text));
            await Harness.OnMain(() => entry.Text = "P-3001");
            await Harness.Run(((EnterCodeViewModel)entry.BindingContext).AddCodeCommand);

            // A valid code opens a confirmation page. Its view model carries the media item found
            // for the code and the ride chosen earlier.
            var confirm = await Harness.Vm<ConfirmAddPhotoViewModel>();
            Assert.Equal("M3001", confirm.MediaItem.MediaId);
            Assert.Equal("Pirate Plunge", confirm.Attraction.Name);
            await Harness.Run(confirm.AddCommand);
            await Harness.Seen(MyPhotosShown);
            var photos = await Harness.Vm<PhotosIndexViewModel>();
            await Harness.Until(() => photos.PhotoItems.Any(p => p.MediaItem.MediaId == "M3001"));
        }

        [Fact]
        public async Task ACodeWithoutADashIsInvalidAndNoOnTheConfirmationGoesBack()
        {
            var entry = await EnterCodeFor("pirate");
            // Without a dash the entry only upper-cases, so p3001 becomes P3001. AddCode then
            // rejects it as invalid.
            await Harness.OnMain(() => entry.Text = "p3001");
            Assert.Equal("P3001", await AndroidHost.OnMain(() => entry.Text));
            await Harness.Run(((EnterCodeViewModel)entry.BindingContext).AddCodeCommand);
            await Harness.Seen("[alert] Invalid code: ");
            // Answer picks the alert's Ok button, so the dialog is closed before the entry is
            // changed again.
            await AndroidHost.Answer("Ok");

            await Harness.OnMain(() => entry.Text = "P-3001");
            await Harness.Run(((EnterCodeViewModel)entry.BindingContext).AddCodeCommand);
            var confirm = await Harness.Vm<ConfirmAddPhotoViewModel>();
            // Cancel on the confirmation returns to EnterCodePage instead of adding the photo.
            await Harness.Run(confirm.CancelCommand);
            await Harness.Page<EnterCodePage>();
        }

        [Fact]
        public async Task APaidUnlockUnlocksThatDaysPhotos()
        {
            var vm = await OpenMyPhotos();
            // Marking each new payment paid makes the payment end in the success app link. With no
            // hook, payments end in the failure link, as the next test shows.
            Action<string> pay = ServerApp.MarkPaid;
            ServerApp.PaymentCreated += pay;
            try
            {
                // No confirmation alert is awaited for M1003, unlike M1004 in the next test. The
                // payment opens in the browser at the server's pay path.
                await Harness.Run(vm.PurchaseCommand, await Photo(vm, "M1003"));
                await Harness.Seen("[browser] " + Harness.ServerUrl + "/api/app/v2/pay/");
                await Harness.Seen("[app link] bpbapp://payment/success");
            }
            finally
            {
                ServerApp.PaymentCreated -= pay;
            }
            // The unlock covers every photo dated today. M1004, from another day, stays locked.
            await Harness.Until(() => vm.PhotoItems.Where(p => p.MediaItem.Date.Date == DateTime.Today).All(p => !p.IsLocked));
            Assert.True((await Photo(vm, "M1004")).IsLocked);
        }

        [Fact]
        public async Task AnOlderPhotoAsksFirstAndAnUnpaidUnlockLeavesItLocked()
        {
            var vm = await OpenMyPhotos();
            await Harness.Run(vm.PurchaseCommand, await Photo(vm, "M1004"));
            await Harness.Seen("[alert] Unlock photo: You are about to purchase");
            // Yes confirms the purchase. With no MarkPaid hook the payment fails.
            await AndroidHost.Answer("Yes");
            await Harness.Seen("[app link] bpbapp://payment/failure");
            // The lock state is read from the server through the shared client, not from the list.
            // This shows the failed payment unlocked nothing server-side.
            var media = await PomvomServiceClient.Shared.GetAccountMedia(1);
            Assert.True(media.Media.Single(m => m.MediaId == "M1004").IsLocked);
        }

        [Fact]
        public async Task SharingDownloadsThePhotoIntoTheCacheAndHandsItToShare()
        {
            var vm = await OpenMyPhotos();
            var path = Path.Combine(AndroidHost.DataDirectory, "cache", "M1005.png");
            // The cached file is removed first, so a file left by an earlier test cannot pass the
            // size check.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            await Harness.Run(vm.ShareCommand, await Photo(vm, "M1005"));
            // Seen returns the matching record line, which must end with the path of the file
            // written into the cache.
            Assert.EndsWith(path, await Harness.Seen("[share] ParkPhoto.jpg "));
            Assert.True(new FileInfo(path).Length > 0);
        }

        [Fact]
        public async Task SavingPutsThePhotoInTheAlbum()
        {
            var vm = await OpenMyPhotos();
            await Harness.Run(vm.DownloadCommand, await Photo(vm, "M1005"));
            await Harness.Seen("[toast] Photo saved!");
            // The album line carries the saved file's path after its prefix, and that file must
            // exist on disk.
            Assert.True(File.Exists((await Harness.Seen("[album] ")).Substring("[album] ".Length)));
        }

        [Fact]
        public async Task DeletingAsksAndTheListReloadsWithoutThePhoto()
        {
            var vm = await OpenMyPhotos();
            await Harness.Run(vm.DeleteCommand, await Photo(vm, "M1003"));
            await Harness.Seen("[alert] Delete: Are you sure?");
            await AndroidHost.Answer("Yes, delete");
            // After the reload there are five photos without M1003. That is a fresh first page,
            // not the seven shown before minus one.
            await Harness.Until(() => vm.PhotoItems.Count == 5 && vm.PhotoItems.All(p => p.MediaItem.MediaId != "M1003"));
        }

        static async Task<PhotosDashboardViewModel> OpenPhotos()
        {
            await Harness.StartLoggedIn();
            // Clearing the account id ensures the wait below sees the value fetched in this run,
            // not one left over from an earlier test.
            PomvomServiceClient.Shared.AccountId = null;
            var dashboard = await Harness.Vm<DashboardViewModel>();
            await Harness.Run(dashboard.OpenCommand, "PhotosDashboardPage");
            var vm = await Harness.Vm<PhotosDashboardViewModel>();
            await Harness.Until(() => PomvomServiceClient.Shared.AccountId == "PV0001");
            // Waiting out the busy dialogs keeps later commands from running while the dashboard
            // is still loading.
            await Harness.Settled();
            return vm;
        }

        static async Task<PhotosIndexViewModel> OpenMyPhotos()
        {
            await Harness.Run((await OpenPhotos()).ViewPhotosCommand);
            var vm = await Harness.Vm<PhotosIndexViewModel>();
            // IsLoaded marks the photos as fetched, and tests read PhotoItems only after it is
            // set.
            await Harness.Until(() => vm.IsLoaded);
            await Harness.Settled();
            return vm;
        }

        /// <summary>
        /// Looks up the item on the main thread. Single throws when the id is missing or appears
        /// twice.
        /// </summary>
        static Task<PhotoItem> Photo(PhotosIndexViewModel vm, string mediaId) =>
            AndroidHost.OnMain(() => vm.PhotoItems.Single(p => p.MediaItem.MediaId == mediaId));

        // Dashboard "Enter code", search and choose the one ride found, Next: the code entry of EnterCodePage.
        static async Task<Entry> EnterCodeFor(string search)
        {
            await Harness.Run((await OpenPhotos()).EnterCodeCommand);
            var select = await Harness.Vm<SelectAttractionViewModel>();
            // Three rides load first. The search must narrow them to exactly one, or Single
            // throws.
            await Harness.Until(() => select.Attractions.Count == 3);
            await Harness.OnMain(() => select.SearchTerm = search);
            var ride = await AndroidHost.OnMain(() => select.Attractions.Single());
            // ToggleSelected marks the ride and SelectRide confirms it, which opens EnterCodePage
            // for that ride.
            await Harness.Run(select.ToggleSelectedCommand, ride);
            await Harness.Run(select.SelectRideCommand);
            var page = await Harness.Page<EnterCodePage>();
            Assert.Equal(ride.Ride.Name, ((EnterCodeViewModel)page.BindingContext).Attraction.Name);
            // The page content must be a StackLayout with exactly one Entry, the code field.
            return ((StackLayout)page.Content).Children.OfType<Entry>().Single();
        }
    }
}
