/*
 * Shows the user's notifications, with the chosen one in a popup. Setting SelectedNotification to
 * a row opens the popup and, if the row is unread, marks it read on the server. Setting
 * IsPopupOpen to false clears the selection. ExecuteClosePopup then reloads the whole list. The
 * two setters call each other, and their equality checks stop this after one round.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Notifications
{
    /// <summary>
    /// Lists the user's notifications; selecting one shows it in the popup and marks it read.
    /// </summary>
    public class NotificationListViewModel : BaseViewModel
    {
        public ObservableCollection<Notification> Notifications { get; set; }

        public ICommand LoadNotificationCommand { get; set; }
        public ICommand ClosePopupCommand { get; set; }
        public ICommand PreferencesCommand { get; set; }

        private Notification _selectedNotification;
        public Notification SelectedNotification
        {
            get => _selectedNotification;
            set
            {
                // Reference equality, since Notification overrides nothing. Choosing the row
                // already selected does nothing, so no second mark-as-read call goes out.
                if (_selectedNotification == value)
                {
                    return;
                }

                _selectedNotification = value;
                OnPropertyChanged(nameof(SelectedNotification));
                // The Selected* properties have no setters and are derived from the selection, so
                // each must be announced here when the selection changes.
                OnPropertyChanged(nameof(SelectedTitle));
                OnPropertyChanged(nameof(SelectedBody));
                OnPropertyChanged(nameof(SelectedImageUrl));
                OnPropertyChanged(nameof(HasSelectedImage));

                // Null comes from the popup closing, so it must not reopen the popup. Only a real
                // row opens it and marks it read.
                if (value != null)
                {
                    // Opened before MarkAsRead so the popup appears at once. That call runs with
                    // no busy dialog in front.
                    IsPopupOpen = true;
                    MarkAsRead(value);
                }
            }
        }

        public string SelectedTitle => SelectedNotification?.Title;
        public string SelectedBody => SelectedNotification?.Body;
        public string SelectedImageUrl => SelectedNotification?.ImageUrl;
        public bool HasSelectedImage => !string.IsNullOrEmpty(SelectedImageUrl);

        private bool _isPopupOpen;
        public bool IsPopupOpen
        {
            get => _isPopupOpen;
            set
            {
                if (_isPopupOpen == value)
                {
                    return;
                }

                _isPopupOpen = value;
                OnPropertyChanged(nameof(IsPopupOpen));

                // Clearing the selection, also when the popup closes itself, lets the same row be
                // chosen again.
                if (value == false)
                {
                    // This goes back through the SelectedNotification setter. Its null branch
                    // leaves IsPopupOpen alone, so the pair settles there.
                    SelectedNotification = null;
                }
            }
        }

        public NotificationListViewModel()
        {
            Notifications = new ObservableCollection<Notification>();
            LoadNotificationCommand = new Command(ExecuteLoadNotifications);
            ClosePopupCommand = new Command(ExecuteClosePopup);
            PreferencesCommand = new Command(() =>
            {
                Shell.Current.GoToAsync("CommunicationPreferencesPage");
            });
        }

        private void ExecuteLoadNotifications()
        {
            RunApiCommand(async () =>
            {
                var notifications = await ServiceClient.Shared.GetNotifications();
                Device.BeginInvokeOnMainThread(() =>
                {
                    Notifications.Clear();
                    notifications.ForEach(x => Notifications.Add(x));
                });
            });
        }

        private void MarkAsRead(Notification notification)
        {
            // Rows already read cost no server call.
            if (notification.IsUnread == false)
            {
                return;
            }

            // Runs without the busy dialog so the open popup is not covered. A failure still shows
            // an error alert through RunApiCommand.
            RunApiCommand(async () =>
            {
                await ServiceClient.Shared.MarkNotificationAsRead(notification);
                // Set only after the server call succeeds. Notification raises no change notice,
                // so the row's look updates only when the list is reloaded.
                notification.IsUnread = false;
            }, showBusyDialog: false);
        }

        /// <summary>
        /// The list is reloaded so the read marks follow the server.
        /// </summary>
        private void ExecuteClosePopup()
        {
            IsPopupOpen = false;
            // Goes through the command, so the reload runs in its own RunApiCommand with the busy
            // dialog.
            LoadNotificationCommand.Execute(null);
        }
    }
}
