/*
 * Shows the account's photos page by page and lets the user refresh, delete, share, save or buy
 * each one. ExecuteLoadPhotos resets the paging cursor, and ExecuteLoadNextPage fetches one page
 * at a time, pairing each media entry with a cached attraction. Delete and completed purchases
 * both reload from page 1. Purchase subscribes to PurchasePage events, and on Android also to
 * app-link intents. ClearPurchaseEvents must remove those subscriptions once a purchase completes
 * or fails. Share downloads into the cache directory and reuses that file, while Save streams the
 * photo to the platform album service.
 */
using BrisaZo.Communications;
using BrisaZo.Communications.PomVom;
using BrisaZo.Communications.PomVom.Responses;
using BrisaZo.Interfaces;
using BrisaZo.Models.PomVom;
using BrisaZo.Views;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Photos
{
    public class PhotosIndexViewModel : BaseViewModel
    {
        bool _isPurchasing;
        /// <summary>
        /// Bound list of photos. A load of page 1 replaces its contents, and later pages append to
        /// it.
        /// </summary>
        public ObservableRangeCollection<PhotoItem> PhotoItems { get; set; }
        /// <summary>
        /// Attraction list cached for the life of this view model. It is used to match each photo's
        /// AttractionCode to an attraction name.
        /// </summary>
        List<Attraction> _allRides;

        public ICommand LoadPhotosCommand { get; set; }
        public ICommand LoadNextPageCommand { get; set; }
        public ICommand PurchaseCommand { get; set; }
        public ICommand ShareCommand { get; set; }
        public ICommand DownloadCommand { get; set; }
        public ICommand AccountCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand CloseAccountCommand { get; set; }

        public bool IsLoaded { get; set; }
        public bool ShowAccount { get; set; }
        public string AccountCode { get; set; }


        /// <summary>
        /// Paging cursor. _currentPage is the next page to request and only advances while the
        /// server reports more. Once _hasMoreItems is false, further loads stop until
        /// ExecuteLoadPhotos resets both fields.
        /// </summary>
        bool _hasMoreItems = true;
        int _currentPage = 1;

        public PhotosIndexViewModel()
        {
            IsLoaded = false;

            _allRides = new List<Attraction>();
            PhotoItems = new ObservableRangeCollection<PhotoItem>();
            LoadPhotosCommand = new Command(ExecuteLoadPhotos);
            LoadNextPageCommand = new Command(ExecuteLoadNextPage);
            PurchaseCommand = new Command(ExecutePurchase);
            ShareCommand = new Command(ExecuteShare);
            DownloadCommand = new Command(ExecuteDownload);
            DeleteCommand = new Command(ExecuteDelete);
            AccountCommand = new Command(ExecuteAccount);
            CloseAccountCommand = new Command(ExecuteCloseAccount);


            // Read once here from the value the dashboard's setup stored, so a later change to the
            // shared client does not show up in this property.
            AccountCode = PomvomServiceClient.Shared.AccountId;
            OnPropertyChanged(nameof(AccountCode));
        }

        /// <summary>
        /// Fetches the ride list only while the cache is empty, so later page loads cost no extra
        /// request. An empty list from the server means it is requested again next time.
        /// </summary>
        async Task LoadAttractionsAsync()
        {
            if (_allRides.Count > 0)
            {
                return;
            }

            var index = await ServiceClient.Shared.GetPomvomRideList();
            _allRides.AddRange(index.AttractionCodes);
        }

        void ExecuteLoadNextPage()
        {
            // Prevents overlapping requests while IsBusy is set, and prevents asking for pages
            // past the last one.
            if (!_hasMoreItems || IsBusy) return;

            RunApiCommand(async () =>
            {
                await LoadAttractionsAsync();

                var response = await PomvomServiceClient.Shared.GetAccountMedia(_currentPage);

                // A page-1 response means a fresh load. The old items are cleared only after the
                // response arrives, so the list stays visible during the request.
                if (_currentPage == 1)
                {
                    PhotoItems.Clear();
                }

                // Each media entry is paired with the first attraction whose Code equals its
                // AttractionCode, or with null when none matches.
                PhotoItems.AddRange(response.Media.Select(x => new PhotoItem(x, _allRides.Where(y => y.Code == x.AttractionCode).FirstOrDefault())), NotifyCollectionChangedAction.Add);
                _hasMoreItems = response.HasMore;
                // Example: page 1 with HasMore true moves the cursor to 2. Page 2 with HasMore
                // false leaves the cursor at 2, and the guard at the top then blocks further
                // calls.
                if (_hasMoreItems)
                {
                    _currentPage = _currentPage + 1;
                }

                IsLoaded = true;
                OnPropertyChanged(nameof(IsLoaded));
            });
        }


        /// <summary>
        /// Restarts at page 1 so the next response clears the list. It is used for refresh and
        /// after a delete or a completed purchase.
        /// </summary>
        void ExecuteLoadPhotos()
        {
            _currentPage = 1;
            _hasMoreItems = true;
            ExecuteLoadNextPage();
        }

        async void ExecuteDelete(object p)
        {
            var photoItem = (PhotoItem)p;
            // Declining the confirmation returns without sending any request.
            var result = await Application.Current.MainPage.DisplayAlert("Delete", "Are you sure?", "Yes, delete", "No");
            if (!result)
            {
                return;
            }
            RunApiCommand(async () =>
            {
                await PomvomServiceClient.Shared.DeleteMediaFromAccount(photoItem.MediaItem.MediaId);
                // ExecuteLoadNextPage returns early while IsBusy is true, so the flag is cleared
                // before the reload is queued. Without this, the refresh after a delete would be
                // skipped.
                IsBusy = false;
                Device.BeginInvokeOnMainThread(() => ExecuteLoadPhotos());
            });
        }

        void ExecuteShare(object p)
        {
            var photoItem = (PhotoItem)p;
            // Only unlocked photos can be shared.
            if (photoItem.IsLocked)
            {
                return;
            }
            var uri = new Uri(photoItem.MediaItem.Url);
            // The cache file is named after the last segment of the URL path. For example, a URL
            // whose path ends in /media/p1.jpg becomes p1.jpg in the app cache directory, so
            // repeated shares reuse the download.
            var path = Path.Combine(FileSystem.CacheDirectory, Path.GetFileName(uri.LocalPath));

            // A zero-length cached file counts as missing and is downloaded again.
            if (!File.Exists(path) || new FileInfo(path).Length == 0)
            {
                RunApiCommand(async () =>
                {
                    try
                    {
                        using var httpClient = new HttpClient();
                        using var stream = await httpClient.GetStreamAsync(photoItem.MediaItem.Url);
                        using (var fileStream = File.Create(path))
                        {
                            await stream.CopyToAsync(fileStream);
                        }
                        SharePhoto(path);
                    }
                    catch (Exception e)
                    {
                        // A partial copy is not kept as the photo.
                        File.Delete(path);
                        await Shell.Current.DisplayAlert("Share failed", "Unable to share at this time. Please check your connection and try again.", "Ok");
                    }
                });
            }
            else
            {
                SharePhoto(path);
            }
        }

        void ExecuteDownload(object p)
        {
            var photoItem = (PhotoItem)p;
            if (photoItem.IsLocked)
            {
                return;
            }

            RunApiCommand(async () =>
            {
                try
                {
                    using var httpClient = new HttpClient();
                    using var stream = await httpClient.GetStreamAsync(photoItem.MediaItem.Url);
                    // The photo stream goes to the platform's ISavePhotosToAlbum implementation,
                    // which reports success as a bool. A false result and an exception both end in
                    // the same alert.
                    var success = await DependencyService.Get<ISavePhotosToAlbum>().SavePhotosWithStreamAsync(stream);
                    if (success)
                    {
                        ShowSuccess("Photo saved!");
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Save failed", "Unable to save at this time. Please check your connection and try again.", "Ok");
                    }

                }
                catch (Exception e)
                {
                    await Shell.Current.DisplayAlert("Save failed", "Unable to save at this time. Please check your connection and try again.", "Ok");
                }
            });
        }

        async void SharePhoto(string path)
        {

            // Opens the system share sheet for the cached file. The title is fixed and does not
            // depend on the file's name.
            await Xamarin.Essentials.Share.RequestAsync(new ShareFileRequest
            {
                Title = "ParkPhoto.jpg",
                File = new ShareFile(path)
            });
        }

        async void ExecutePurchase(object p)
        {
            var photoItem = (PhotoItem)p;
            // Only locked photos can be bought.
            if (!photoItem.IsLocked)
            {
                return;
            }

            // The prompt states that the purchase unlocks only the images taken on that photo's
            // date. It appears only when the photo's date differs from today's, so a photo taken
            // today goes straight to checkout.
            if (photoItem.MediaItem.Date.Date != DateTime.Now.Date)
            {
                var payForItems = await Application.Current.MainPage.DisplayAlert("Unlock photo", $"You are about to purchase the ability to unlock images that were taken on {photoItem.DateString}. Images taken on other days will not be unlocked. Would you like to continue?", "Yes", "No");
                if (!payForItems)
                {
                    return;
                }
            }

            RunApiCommand(async () =>
            {
                var response = await ServiceClient.Shared.GetPurchaseUrlForPomvomMediaItem(photoItem.MediaItem);
                // On Android, checkout runs in the external browser and returns through an app
                // link handled by Current_OnNewIntent. Other platforms load the checkout URL in
                // PurchasePage inside the app. The handlers added here stay subscribed until a
                // completed or failed purchase calls ClearPurchaseEvents.
                if (Device.RuntimePlatform == Device.Android)
                {
                    App.Current.OnNewIntent += Current_OnNewIntent;
                    PurchasePage.OnPurchaseComplete += PurchasePage_OnPurchaseComplete;
                    PurchasePage.OnPurchaseFailed += PurchasePage_OnPurchaseFailed;
                    await Xamarin.Essentials.Browser.OpenAsync(response.CheckoutUrl);
                }
                else
                {
                    PurchasePage.PurchaseUrl = response.CheckoutUrl;
                    PurchasePage.OnPurchaseComplete += PurchasePage_OnPurchaseComplete;
                    PurchasePage.OnPurchaseFailed += PurchasePage_OnPurchaseFailed;
                    await Shell.Current.GoToAsync("PurchasePage");
                }
            });
        }

        void ExecuteAccount(object p)
        {
            ShowAccount = true;
            OnPropertyChanged(nameof(ShowAccount));
        }

        void ExecuteCloseAccount(object p)
        {
            ShowAccount = false;
            OnPropertyChanged(nameof(ShowAccount));
        }

        /// <summary>
        /// Handles app-link callbacks on Android. A URL without the app's scheme is ignored and
        /// leaves the handlers subscribed.
        /// </summary>
        private void Current_OnNewIntent(string url)
        {
            if (url.StartsWith("bpbapp://"))
            {
                lock (this)
                {
                    _isPurchasing = false;
                }

                // The part before '?' decides the outcome by how it ends, either /success or
                // /failure. Any other ending does nothing.
                var urlParts = url.Split('?');
                if (urlParts[0].EndsWith("/success"))
                {
                    var parameters = System.Web.HttpUtility.ParseQueryString(urlParts[1]);
                    // spId defaults to 0 when the query lacks it. For example, a query containing
                    // spId=42 passes 42.
                    var spId = 0L;
                    if (parameters["spId"] != null)
                    {
                        spId = long.Parse(parameters["spId"]);
                    }
                    PurchasePage_OnPurchaseComplete(parameters["type"], parameters["next"], spId);
                }
                else if (urlParts[0].EndsWith("/failure"))
                {
                    PurchasePage_OnPurchaseFailed();
                }
            }
        }

        /// <summary>
        /// Removes all three subscriptions. Removing a handler that was never added has no effect,
        /// so this works after either platform's path.
        /// </summary>
        private void ClearPurchaseEvents()
        {
            PurchasePage.OnPurchaseComplete -= PurchasePage_OnPurchaseComplete;
            PurchasePage.OnPurchaseFailed -= PurchasePage_OnPurchaseFailed;
            App.Current.OnNewIntent -= Current_OnNewIntent;
        }

        private void PurchasePage_OnPurchaseFailed()
        {
            ClearPurchaseEvents();
        }

        private void PurchasePage_OnPurchaseComplete(string type, string next, long spId)
        {
            // On iOS the in-app PurchasePage is still on the navigation stack, so it is popped. On
            // Android, checkout ran in the browser.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Shell.Current.GoToAsync("..");
            }
            ClearPurchaseEvents();
            // Reloads from page 1 so the newly unlocked photos appear.
            LoadPhotosCommand.Execute(null);
        }

        /// <summary>
        /// Wraps a MediaItem with read-only display values for binding. Attraction may be null,
        /// which AttractionName turns into an empty string.
        /// </summary>
        public class PhotoItem
        {
            public MediaItem MediaItem { get; set; }
            public string MediumUrl
            {
                get { return MediaItem.MediumUrl; }
            }

            public string DateString
            {
                // Abbreviated month, day without a leading zero and four-digit year, formatted
                // with the current culture.
                get { return MediaItem.Date.ToString("MMM d, yyyy"); }
            }

            public bool IsLocked
            {
                get { return MediaItem.IsLocked; }
            }

            public bool IsNotLocked
            {
                get { return !MediaItem.IsLocked; }
            }

            public Attraction Attraction { get; set; }

            public string AttractionName
            {
                get { return Attraction?.Name ?? ""; }
            }

            public string DisplayCode
            {
                // Joins the attraction code and reference number with a hyphen. For example, code
                // A and number 12 give A-12.
                get { return $"{MediaItem.AttractionCode}-{MediaItem.ReferenceNumber}"; }
            }


            public PhotoItem(MediaItem mediaItem, Attraction attraction)
            {
                Attraction = attraction;
                MediaItem = mediaItem;
            }
        }
    }
}
