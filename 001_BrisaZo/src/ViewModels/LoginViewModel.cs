/*
 * Two login paths end the same way. ExecuteLogin sends email and password. ExecuteLoginWithApple
 * first gets an Apple account from the platform service. Both hand the server's LoginResponse to
 * LoggedIn. Each runs inside RunApiCommand, so a thrown error shows as an error alert and LoggedIn
 * is skipped.
 */
using System.Windows.Input;
using BrisaZo.Auth;
using BrisaZo.Communications;
using BrisaZo.Communications.Responses;
using BrisaZo.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrisaZo.ViewModels
{
    /// <summary>
    /// Logs in with email and password, or with Apple where the device offers it, then hands over
    /// to App.LoggedIn.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public bool IsAppleSignInAvailable { get; }

        public ICommand LoginCommand { get; set; }
        public ICommand RegisterCommand { get; set; }
        public ICommand LoginWithAppleCommand { get; set; }

        public LoginViewModel()
        {
            LoginCommand = new Command(ExecuteLogin);
            RegisterCommand = new Command(() =>
            {
                // RegisterPage is a shell element, so only the absolute route reaches it.
                Shell.Current.GoToAsync("//RegisterPage");
            });
            LoginWithAppleCommand = new Command(ExecuteLoginWithApple);

            // Read once, here in the constructor. A missing service, or one that reports false,
            // leaves the flag false, and it never changes later.
            IsAppleSignInAvailable = DependencyService.Get<IAppleSignInService>()?.IsAvailable ?? false;
        }

        private void ExecuteLogin()
        {
            RunApiCommand(async () =>
            {
                // Email and Password are sent as entered, with no local check for empty values, so
                // the server's reply decides.
                var response = await ServiceClient.Shared.Login(Email, Password);
                LoggedIn(response);
            }, "Logging in");
        }

        private void ExecuteLoginWithApple()
        {
            RunApiCommand(async () =>
            {
                var account = await DependencyService.Get<IAppleSignInService>().SignInAsync();
                // No account means the user cancelled the sign-in.
                if (account == null)
                {
                    return;
                }

                // DeviceInfo.Name is the device's own name, sent along with the Apple token.
                var response = await ServiceClient.Shared.SignInWithApple(account.Token, DeviceInfo.Name);
                LoggedIn(response);
            }, "Logging in");
        }

        private void LoggedIn(LoginResponse response)
        {
            // The token is stored before App.Current.LoggedIn runs, so anything it starts can
            // already read AuthService.Shared.AuthToken.
            AuthService.Shared.AuthToken = response.Token;
            AuthService.Shared.UserId = response.UserId;
            AuthService.Shared.EmailAddress = response.EmailAddress;
            // This runs after an await that may resume off the main thread, and the app's page
            // change must happen on the main thread.
            Device.BeginInvokeOnMainThread(() => App.Current.LoggedIn());
        }
    }
}
