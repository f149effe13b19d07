using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BrisaZo.Communications.Responses;
using Newtonsoft.Json;
using Refit;
using Xamarin.Forms;

namespace BrisaZo.ViewModels
{
    /// <summary>
    /// Base of every view model: change notification, the busy flag, and RunApiCommand, which runs
    /// a server call behind the busy dialog and shows any error it throws.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged(nameof(IsBusy));
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Never refuses a call while busy: some actions start another RunApiCommand from inside
        /// a running one.
        /// </summary>
        protected async void RunApiCommand(Func<Task> action, string busyText = "Loading", bool showBusyDialog = true)
        {
            IsBusy = true;
            if (showBusyDialog)
            {
                UserDialogs.Instance.ShowLoading(busyText);
            }

            try
            {
                await action();
            }
            catch (Exception e)
            {
                ShowError(GetErrorMessage(e));
            }
            finally
            {
                if (showBusyDialog)
                {
                    UserDialogs.Instance.HideLoading();
                }
                IsBusy = false;
            }
        }

        /// <summary>
        /// A 422 reply carries the server's validation messages; every other error shows its own
        /// message.
        /// </summary>
        private static string GetErrorMessage(Exception e)
        {
            if (e is ApiException apiException && (int)apiException.StatusCode == 422)
            {
                try
                {
                    var response = JsonConvert.DeserializeObject<UnprocessedEntityResponse>(apiException.Content);
                    if (response?.Errors != null && response.Errors.Count > 0)
                    {
                        return string.Join("\n", response.Errors.SelectMany(x => x.Value));
                    }
                }
                catch (JsonException)
                {
                }
            }

            return e.Message;
        }

        protected void ShowSuccess(string message)
        {
            Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.Toast(message));
        }

        protected void ShowWarning(string message)
        {
            Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.Alert(message, "Warning", "OK"));
        }

        protected void ShowError(string message)
        {
            Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.Alert(message, "Error", "OK"));
        }
    }
}
