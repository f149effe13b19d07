/*
 * Edits the user's email, SMS and push notification choices and offers account deletion. The
 * constructor hooks the view model's own PropertyChanged before loading the stored values from
 * App.Current, so a stored push setting of true already triggers push registration. Save passes
 * the three backing fields to App.Current and goes back; Cancel goes back without saving. Deleting
 * needs the user to type the confirmation word, then calls the service and logs out.
 */
using System;
using System.Windows.Input;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Preferences
{
    public class CommunicationPreferencesViewModel : BaseViewModel
    {
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand DeleteAccountCommand { get; set; }

        private bool _allowEmail;
        public bool AllowEmail
        {
            get => _allowEmail;
            set
            {
                if (_allowEmail != value)
                {
                    _allowEmail = value;
                    OnPropertyChanged(nameof(AllowEmail));
                }
            }
        }

        private bool _allowSms;
        public bool AllowSms
        {
            get => _allowSms;
            set
            {
                if (_allowSms != value)
                {
                    _allowSms = value;
                    OnPropertyChanged(nameof(AllowSms));
                }
            }
        }

        private bool _allowPush;
        public bool AllowPush
        {
            get => _allowPush;
            set
            {
                if (_allowPush != value)
                {
                    _allowPush = value;
                    OnPropertyChanged(nameof(AllowPush));
                }
            }
        }

        public CommunicationPreferencesViewModel()
        {
            // Subscribe before assigning the initial values. The setters raise PropertyChanged
            // only when a value differs from the current one, which starts at false, so loading
            // false raises nothing.
            PropertyChanged += OnPropertyChanged;

            SaveCommand = new Command(ExecuteSave);
            CancelCommand = new Command(ExecuteCancel);
            DeleteAccountCommand = new Command(ExecuteDeleteAccount);

            AllowPush = App.Current.AllowPush;
            AllowSms = App.Current.AllowSms;
            AllowEmail = App.Current.AllowEmail;
        }
        
        /// <summary>
        /// Registers for push notifications each time AllowPush becomes true, whether from the
        /// stored value or the switch. Turning it off here does nothing.
        /// </summary>
        void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AllowPush))
            {
                if (AllowPush)
                {
                    CrossFirebasePushNotification.Current.RegisterForPushNotifications();
                }
            }
        }

        void ExecuteCancel()
        {
            Shell.Current.GoToAsync("..");
        }

        void ExecuteSave()
        {
            App.Current.SaveNotificationPreferences(_allowPush, _allowEmail, _allowSms);
            Shell.Current.GoToAsync("..");
        }

        async void ExecuteDeleteAccount()
        {
            var result = await App.Current.MainPage.DisplayPromptAsync("Delete account",
                    "Are you sure you wish to delete your account?\n\nThis cannot be undone.\n\nPlease type 'delete' in the box below to confirm.", "Delete", "Cancel", "delete");
            
            // cancelled
            if (result == null)
            {
                return;
            }

            // The comparison ignores case, so "Delete" or "DELETE" also confirm. Any other text
            // returns without a message.
            if (!result.ToLower().Equals("delete"))
            {
                return;
            }
            
            // Logout runs only after DeleteAccount completes without throwing.
            RunApiCommand(async () =>
            {
                await Communications.ServiceClient.Shared.DeleteAccount();
                App.Current.Logout();
            }, "Deleting...", showBusyDialog: false);

        }
    }
}
