// Stand-in for Acr.UserDialogs (package not served here): loading, alert and toast are printed to the console.
using System;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
        void Alert(string message, string title = null, string okText = null);
        void Toast(string message);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new ConsoleUserDialogs();

        /// <summary>
        /// Prints a console line where Acr.UserDialogs shows an on-screen spinner, alert or toast.
        /// </summary>
        class ConsoleUserDialogs : IUserDialogs
        {
            public void ShowLoading(string title = null) => Console.WriteLine($"[loading] {title}");

            public void HideLoading() => Console.WriteLine("[loading hidden]");

            public void Alert(string message, string title = null, string okText = null) => Console.WriteLine($"[alert] {title}: {message}");

            public void Toast(string message) => Console.WriteLine($"[toast] {message}");
        }
    }
}
