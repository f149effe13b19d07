/*
 * Drives the app's account flows end to end against a running server: login, registration, Apple
 * sign-in, push-token refresh, the preferences page, pushes, account deletion, forced logout and
 * password change. Every test starts the app through Harness, acts mostly through view models on
 * the main thread, and checks the lines the host records, such as [nav], [alert] and [prompt], or
 * asks the server directly through ServiceClient.Shared. PushOffOnServer and ServerPushIs set and
 * poll the server's push preference, so a test can tell whether the app itself saved it again.
 */
using System.Linq;
using System.Threading.Tasks;
using BrisaZo.Auth;
using BrisaZo.Communications;
using BrisaZo.Host;
using BrisaZo.ViewModels;
using BrisaZo.ViewModels.Preferences;
using BrisaZo.Views;
using Refit;
using Xunit;

namespace BrisaZo.Tests
{
    public class AccountTests
    {
        // Turns push off on the server once the app's own save after login has landed.
        static async Task PushOffOnServer()
        {
            // Without this pause the app's own save could land after the change below and turn
            // push back on.
            await Task.Delay(500);
            await ServiceClient.Shared.SetNotificationPreferences(false, "", false, false);
            // Confirming off gives ServerPushIs(true) a known start, so only a fresh save by the
            // app can make it pass.
            Assert.False((await ServiceClient.Shared.GetNotificationPreferences()).ByNotification);
        }

        static async Task ServerPushIs(bool on)
        {
            // Polls at most 50 times, 100 ms apart (about five seconds plus request time), and
            // stops once ByNotification equals on; the assert then fails with the actual value if
            // it never did.
            for (var i = 0; i < 50 && (await ServiceClient.Shared.GetNotificationPreferences()).ByNotification != on; i++)
            {
                await Task.Delay(100);
            }
            Assert.Equal(on, (await ServiceClient.Shared.GetNotificationPreferences()).ByNotification);
        }

        [Fact]
        public async Task LogInShowsTheServersMessageForAWrongPasswordThenOpensTheDashboard()
        {
            await Harness.StartApp();
            await Harness.Seen("[nav] //LoginPage");
            var vm = await Harness.Vm<LoginViewModel>();
            await Harness.OnMain(() =>
            {
                vm.Email = Harness.DemoEmail;
                vm.Password = "wrong";
                vm.LoginCommand.Execute(null);
            });
            await Harness.Seen("[alert] Error: These credentials do not match our records.");
            // After Settled no //DashboardPage line may have been recorded, since a wrong password
            // must not navigate.
            await Harness.Settled();
            Assert.False(Harness.Shown("[nav] //DashboardPage"));
            await Harness.OnMain(() =>
            {
                vm.Password = Harness.DemoPassword;
                vm.LoginCommand.Execute(null);
            });
            await Harness.Seen("[nav] //DashboardPage");
            Assert.Equal(1, AuthService.Shared.UserId);
        }

        [Fact]
        public async Task RegisterChecksThePasswordsAndTheEmailThenLogsIn()
        {
            await Harness.StartApp();
            await Harness.Seen("[nav] //LoginPage");
            await Harness.Run((await Harness.Vm<LoginViewModel>()).RegisterCommand);
            await Harness.Seen("[nav] //RegisterPage");
            var vm = await Harness.Vm<RegisterViewModel>();
            await Harness.OnMain(() =>
            {
                vm.Name = "New Guest";
                vm.Email = Harness.DemoEmail;
                vm.Password = "Password9!";
                // The confirmation differs by one character, so the expected answer is the app's
                // warning, not a server error.
                vm.ConfirmPassword = "Password8!";
                vm.RegisterCommand.Execute(null);
            });
            await Harness.Seen("[alert] Warning: The passwords do not match");
            await Harness.OnMain(() =>
            {
                vm.ConfirmPassword = "Password9!";
                vm.RegisterCommand.Execute(null);
            });
            await Harness.Seen("[alert] Error: The email has already been taken.");
            await Harness.Settled();
            await Harness.OnMain(() =>
            {
                vm.Email = "new@brisazo.test";
                vm.RegisterCommand.Execute(null);
            });
            await Harness.Seen("[nav] //DashboardPage");
            // The server reports the new address for the stored login, so the app is logged in as
            // the new account.
            Assert.Equal("new@brisazo.test", (await ServiceClient.Shared.GetEmail()).EmailAddress);
        }

        [Fact]
        public async Task SignInWithAppleLogsIn()
        {
            await Harness.StartApp();
            await Harness.Seen("[nav] //LoginPage");
            var vm = await Harness.Vm<LoginViewModel>();
            Assert.True(vm.IsAppleSignInAvailable);
            await Harness.Run(vm.LoginWithAppleCommand);
            await Harness.Seen("[nav] //DashboardPage");
            Assert.EndsWith("@apple.brisazo.test", (await ServiceClient.Shared.GetEmail()).EmailAddress);
        }

        [Fact]
        public async Task WithPushOnATokenRefreshSavesThePreferencesAgain()
        {
            await Harness.StartLoggedIn();
            await PushOffOnServer();
            // Push was turned off on the server, so only the app saving its preferences again
            // after the new token can turn it back on.
            await AndroidHost.NewPushToken("refreshed-token");
            await ServerPushIs(true);
        }

        [Fact]
        public async Task WithPushOffThePreferencesPageOpensAndSaveSendsThem()
        {
            await Harness.StartLoggedIn();
            await PushOffOnServer();
            // With push off on the server, starting the host again is expected to route to the
            // preferences page; clearing the record first keeps the earlier navigation out of the
            // check.
            AndroidHost.ClearRecord();
            AndroidHost.Start();
            await Harness.Seen("[nav] //DashboardPage/CommunicationPreferencesPage");
            var vm = await Harness.Vm<CommunicationPreferencesViewModel>();
            await Harness.OnMain(() =>
            {
                vm.AllowPush = true;
                vm.AllowSms = true;
                vm.SaveCommand.Execute(null);
            });
            await Harness.Page<DashboardPage>();
            await ServerPushIs(true);
            Assert.True((await ServiceClient.Shared.GetNotificationPreferences()).BySms);
        }

        [Fact]
        public async Task APushIsShownAndOpeningItShowsTheNotificationList()
        {
            await Harness.StartLoggedIn();
            // The same push is sent twice, differing only in the last argument: with false a
            // notification line is expected, with true the notification list opens.
            await AndroidHost.Push("Hello", "Park news", false);
            await Harness.Seen("[notification] Hello: Park news");
            await AndroidHost.Push("Hello", "Park news", true);
            await Harness.Seen("[nav] //DashboardPage/NotificationListPage");
        }

        [Fact]
        public async Task DeleteAccountNeedsTheWordDeleteThenLogsOutForGood()
        {
            await Harness.StartLoggedIn();
            AndroidHost.ClearRecord();
            await Harness.Go("CommunicationPreferencesPage");
            var vm = await Harness.Vm<CommunicationPreferencesViewModel>();
            await Harness.Run(vm.DeleteAccountCommand);
            await Harness.Seen("[prompt] Delete account");
            // Any answer but the word delete must leave the account as it is; the command is then
            // run again.
            await AndroidHost.Answer("keep");
            await Harness.Run(vm.DeleteAccountCommand);
            await AndroidHost.Answer("delete");
            await Harness.Seen("[nav] //LoginPage");
            // Two prompts since the record was cleared show the first, wrong answer ended nothing
            // and the second run asked again.
            Assert.Equal(2, AndroidHost.Record.Count(l => l.StartsWith("[prompt] Delete account")));
            var login = await Harness.Vm<LoginViewModel>();
            await Harness.OnMain(() =>
            {
                login.Email = Harness.DemoEmail;
                login.Password = Harness.DemoPassword;
                login.LoginCommand.Execute(null);
            });
            // The demo credentials now fail, so the account was removed on the server and not only
            // logged out of.
            await Harness.Seen("[alert] Error: These credentials do not match our records.");
        }

        [Fact]
        public async Task ACallRefusedAsUnauthorisedLogsOut()
        {
            await Harness.StartLoggedIn();
            AndroidHost.ClearRecord();
            // A token the server does not know makes the dashboard's load call be refused as
            // unauthorised, which is expected to log out.
            AuthService.Shared.AuthToken = "a-token-the-server-does-not-know";
            await Harness.Run((await Harness.Vm<DashboardViewModel>()).LoadCommand);
            await Harness.Seen("[nav] //LoginPage");
            Assert.False(AuthService.Shared.IsLoggedIn);
        }

        [Fact]
        public async Task ChangePasswordAndGetEmailReachTheServer()
        {
            await Harness.StartLoggedIn();
            Assert.Equal(Harness.DemoEmail, (await ServiceClient.Shared.GetEmail()).EmailAddress);
            // Refit raises ApiException for each refused call here: first the wrong current
            // password, later the old password after the change.
            await Assert.ThrowsAsync<ApiException>(() => ServiceClient.Shared.ChangePassword("wrong", "Password7!", "Password7!"));
            await ServiceClient.Shared.ChangePassword(Harness.DemoPassword, "Password7!", "Password7!");
            Assert.Equal(1, (await ServiceClient.Shared.Login(Harness.DemoEmail, "Password7!")).UserId);
            await Assert.ThrowsAsync<ApiException>(() => ServiceClient.Shared.Login(Harness.DemoEmail, Harness.DemoPassword));
        }
    }
}
