/*
 * Runs the application lifecycle: the constructor shows the shell and routes to the dashboard or
 * the login page depending on the stored session, and a "not_authorised" message from
 * ServiceClient forces a logout. After login it connects the notification client, initialises the
 * local notification manager and fetches communication preferences. When push is allowed it
 * registers with Firebase, attaches the receive, open and token-refresh handlers, and sends the
 * current token and flags back to the server. Start and resume run a version check that can force
 * or suggest a store update. The Allow flags and PushToken are shared state that the preference
 * methods overwrite before each upload.
 */
using BrisaZo.Auth;
using BrisaZo.Communications;
using BrisaZo.Communications.Responses;
using BrisaZo.Controls;
using BrisaZo.Interfaces;
using BrisaZo.Notifications;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FirebasePushNotification;
using System.Globalization;

namespace BrisaZo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Set in the constructor so other code can reach this instance; it hides the base
        /// Application.Current.
        /// </summary>
        public static App? Current { get; private set; }

        /// <summary>
        /// These mirror the server's communication preferences: CheckNotifications fills them,
        /// SaveNotificationPreferences replaces them, and SendNotificationPreferences uploads all
        /// three together.
        /// </summary>
        public bool AllowPush { get; private set; }
        public bool AllowEmail { get; private set; }
        public bool AllowSms { get; private set; }

        public string? PushToken { get; private set; }

        /// <summary>
        /// Keeps CheckAppVersion from running two checks at once when start and resume overlap; it
        /// is read and written only under lock (this).
        /// </summary>
        bool checkingVersion = false;
        bool inForeground = false;

        public delegate void OnNewIntentDelegate(string uri);
        /// <summary>
        /// Raised by FireOnNewIntent with the uri passed in; nothing happens when no handler is
        /// attached.
        /// </summary>
        public event OnNewIntentDelegate? OnNewIntent;


        public App()
        {
            Current = this;
            // Enables the experimental brush feature before InitializeComponent loads the XAML.
            Device.SetFlags(new[] { "Brush_Experimental" });

            InitializeComponent();

            // Any ServiceClient that publishes "not_authorised" triggers a logout, so a rejected
            // session returns to the login page from anywhere in the app.
            MessagingCenter.Instance.Subscribe<ServiceClient>(this, "not_authorised", (s) =>
            {
                Logout();
            });

            // MainPage must be an AppShell before Shell.Current is used for navigation just below.
            MainPage = new AppShell();
            if (AuthService.Shared.IsLoggedIn)
            {
                LoggedIn();
            }
            else
            {
                // The navigation task is discarded; an absolute "//" route replaces the navigation
                // stack.
                _ = Shell.Current.GoToAsync("//LoginPage");
            }
        }

        private void Current_OnNotificationReceived(object source, FirebasePushNotificationDataEventArgs e)
        {
            string title = string.Empty;
            string text = string.Empty;

            // Push payloads come in two key shapes: top-level "title"/"body", or flattened
            // "aps.alert.*" keys. A message with neither shape, or with a missing or empty title,
            // is dropped.
            if (e.Data.ContainsKey("body") && e.Data.ContainsKey("title"))
            {
                title = (string)e.Data["title"];
                text = (string)e.Data["body"];
            }
            else if (e.Data.ContainsKey("aps.alert.title"))
            {
                title = (string)e.Data["aps.alert.title"];
                text = (string)e.Data["aps.alert.body"];
            }

            // A message that has a title but an empty body still reaches the notification manager,
            // with empty text.
            if (string.IsNullOrEmpty(title))
            {

                return;
            }

            // A received push is shown again through the platform's INotificationManager
            // implementation.
            var service = DependencyService.Get<INotificationManager>();
            service.SendNotification(title, text);
        }

        private void Current_OnNotificationOpened(object source, FirebasePushNotificationResponseEventArgs e)
        {
            // Tapping a notification opens the list only when a session exists; otherwise the app
            // stays where it is.
            if (AuthService.Shared.IsLoggedIn)
            {
                _ = Shell.Current.GoToAsync("NotificationListPage");
            }
        }

        private void Current_OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs e)
        {
            // The new token is uploaded with the flags already held, so the server's token stays
            // current without changing the user's choices.
            PushToken = e.Token;
            SaveNotificationPreferences(AllowPush, AllowEmail, AllowSms);
        }

        protected override void OnStart()
        {
            // Starts the check without waiting; it returns at once if a check is already running.
            CheckAppVersion();
            inForeground = true;
        }

        protected override void OnSleep()
        {
            // Pages subscribed to "sleep" and "resume" can pause or refresh their own work.
            MessagingCenter.Instance.Send(this, "sleep");
            inForeground = false;
        }

        protected override void OnResume()
        {
            MessagingCenter.Instance.Send(this, "resume");
            CheckAppVersion();
            inForeground = true;
        }

        /// <summary>
        /// Navigation to the dashboard completes before the notification client connects and before
        /// "logged_in" is sent.
        /// </summary>
        public async void LoggedIn()
        {
            await Shell.Current.GoToAsync("//DashboardPage");
            // The connection is started but not awaited, so the steps below run while it is still
            // in progress.
            NotificationClient.Shared.ConnectAsync(AuthService.Shared.UserId);

            MessagingCenter.Instance.Send(this, "logged_in");

            var service = DependencyService.Get<INotificationManager>();
            service.Initialize();

            CheckNotifications();
        }

        public void Logout()
        {
            // Any exception from the auth logout is swallowed, so the disconnect, the login
            // navigation and the "logged_out" message still happen.
            try
            {
                AuthService.Shared.Logout();
            }
            catch
            {

            }

            NotificationClient.Shared.DisconnectAsync();
            _ = Shell.Current.GoToAsync("//LoginPage");
            MessagingCenter.Instance.Send(this, "logged_out");
        }

        /// <summary>
        /// If any call fails, the method waits ten seconds and calls itself again on the main
        /// thread, repeating until a call succeeds.
        /// </summary>
        async void CheckNotifications()
        {
            try
            {
                var response = await ServiceClient.Shared.GetNotificationPreferences();
                AllowEmail = response.ByEmail;
                AllowSms = response.BySms;

                AllowPush = response.ByNotification;
                if (AllowPush)
                {
                    CrossFirebasePushNotification.Current.RegisterForPushNotifications();
                    // Each handler is removed before it is added, so repeated calls after a second
                    // login or a retry do not stack duplicate subscriptions.
                    CrossFirebasePushNotification.Current.OnNotificationReceived -= Current_OnNotificationReceived;
                    CrossFirebasePushNotification.Current.OnNotificationReceived += Current_OnNotificationReceived;
                    CrossFirebasePushNotification.Current.OnNotificationOpened -= Current_OnNotificationOpened;
                    CrossFirebasePushNotification.Current.OnNotificationOpened += Current_OnNotificationOpened;
                    CrossFirebasePushNotification.Current.OnTokenRefresh -= Current_OnTokenRefresh;
                    CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;

                    // Sends this device's token together with the flags just read.
                    SendNotificationPreferences();
                }
                else
                {
                    // With push off, the user is sent to the preferences page to choose.
                    _ = Shell.Current.GoToAsync("CommunicationPreferencesPage");
                }
            }

            catch
            {
                await Task.Delay(TimeSpan.FromSeconds(10));
                Device.BeginInvokeOnMainThread(() =>
                {
                    CheckNotifications();
                });
            }
        }

        public void FireOnNewIntent(string uri)
        {
            OnNewIntent?.Invoke(uri);
        }

        public async void SaveNotificationPreferences(bool allowPush, bool allowEmail, bool allowSms)
        {
            PushToken = await CrossFirebasePushNotification.Current.GetTokenAsync();

            System.Console.WriteLine("EGuide: Push token received");

            AllowPush = allowPush;
            AllowSms = allowSms;
            AllowEmail = allowEmail;
            SendNotificationPreferences();
        }

        private async void SendNotificationPreferences()
        {
            try
            {
                PushToken = await CrossFirebasePushNotification.Current.GetTokenAsync();
                // A null token is sent as an empty string.
                await ServiceClient.Shared.SetNotificationPreferences(AllowPush, PushToken ?? string.Empty, AllowEmail, AllowSms);
            }
            catch (Exception e)
            {
                _ = e;
                // There is no limit on attempts, and each retry reads the Allow properties again,
                // so it uploads whatever values are current at that moment.
                await Task.Delay(TimeSpan.FromSeconds(10));
                Device.BeginInvokeOnMainThread(() =>
                {
                    SendNotificationPreferences();
                });
            }
        }

        async void CheckAppVersion()
        {
            // The flag is tested and set together under the lock, so a second call that arrives
            // while a check is in flight returns at once.
            lock (this)
            {
                if (checkingVersion) return;
                checkingVersion = true;
            }

            // The installed version string is parsed into a Version. For example, "2.3.1" against
            // a required "2.4" compares below zero, because the minor part 3 is less than 4, and
            // the update is forced.
            Version appVersion = new Version(VersionTracking.CurrentVersion);

            try
            {
                VersionResponse response = await ServiceClient.Shared.GetVersionRequirements();

                // The required check runs first; once the store has opened (or failed to) the
                // process is killed, so the user cannot carry on with an outdated build.
                if (appVersion.CompareTo(response.RequiredVersion) < 0)
                {
                    await MainPage.DisplayAlert("Update required", "You must update your eGuide app to continue.\n\nClick 'Update' to update now.", "Update");
                    try
                    {
                        await OpenStore();
                    }
                    finally
                    {
                        Process.GetCurrentProcess().Kill();
                    }
                }

                // Reached only when the required check passed; choosing "Later" returns false and
                // the app carries on.
                if (appVersion.CompareTo(response.RecommendedVersion) < 0)
                {
                    bool update = await MainPage.DisplayAlert("Update recommended", "We recommend you update your eGuide app to continue.\n\nClick 'Update' to update now.", "Update", "Later");

                    if (update)
                    {
                        await OpenStore();
                    }
                }
            }
            catch { }
            finally
            {
                lock (this)
                {
                    // Cleared in finally, so after a completed or failed check the next start or
                    // resume can check again.
                    checkingVersion = false;
                }
            }
        }

        async Task OpenStore()
        {
            // Android opens its store listing. Every other platform opens the iOS store link,
            // built with the current region name in lower case, so "GB" becomes "gb".
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                await Browser.OpenAsync("https://play.google.com/store/apps/details?id=com.example.eguide", BrowserLaunchMode.External);
            }
            else
            {
                string region = RegionInfo.CurrentRegion.Name.ToLower();

                await Browser.OpenAsync("https://itunes.apple.com/" + region + "/app/eguide/id0000000000", BrowserLaunchMode.External);
            }
        }
    }
}
