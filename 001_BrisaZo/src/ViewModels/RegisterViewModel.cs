/*
 * Registers a new account from a name, an email and a password typed twice. When the two passwords
 * match, the server call runs through RunApiCommand with the label "Registering". The returned
 * token and user id go into AuthService, and App.LoggedIn is then run on the main thread.
 */
using System.Windows.Input;
using BrisaZo.Auth;
using BrisaZo.Communications;
using Xamarin.Forms;

namespace BrisaZo.ViewModels
{
    /// <summary>
    /// Creates an account and logs straight into it.
    /// </summary>
    public class RegisterViewModel : BaseViewModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }

        public ICommand RegisterCommand { get; set; }
        public ICommand LoginCommand { get; set; }

        public RegisterViewModel()
        {
            RegisterCommand = new Command(ExecuteRegister);
            LoginCommand = new Command(() =>
            {
                Shell.Current.GoToAsync("//LoginPage");
            });
        }

        private void ExecuteRegister()
        {
            // Plain string inequality, so two empty or two null fields count as a match and still
            // reach the server.
            if (Password != ConfirmPassword)
            {
                ShowWarning("The passwords do not match");
                return;
            }

            RunApiCommand(async () =>
            {
                var response = await ServiceClient.Shared.Register(Name, Email, Password);
                // The reply has no email, so the one typed in is kept.
                AuthService.Shared.AuthToken = response.Token;
                AuthService.Shared.UserId = response.UserId;
                AuthService.Shared.EmailAddress = Email;
                // The continuation after the await may resume off the main thread, so the switch
                // to the logged-in state is posted there.
                Device.BeginInvokeOnMainThread(() => App.Current.LoggedIn());
            }, "Registering");
        }
    }
}
