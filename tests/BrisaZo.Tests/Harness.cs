// Test helper: the server replacement and the Android host stand-in in-process, joined as the README's start joins them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Input;
using BrisaZo.Host;
using BrisaZo.Server;
using BrisaZo.ViewModels;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrisaZo.Tests
{
    public static class Harness
    {
        public const string DemoEmail = "demo@brisazo.test";
        public const string DemoPassword = "Password1!";

        static readonly string url;
        static WebApplication server;

        static Harness()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            url = "http://127.0.0.1:" + port;
            // Read once by ServiceClient, so it is set before anything touches the app.
            Environment.SetEnvironmentVariable("BRISAZO_API_URL", url + "/api/app/v2");
            AndroidHost.Init(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "brisazo-tests-" + port));
        }

        public static string ServerUrl => url;

        /// <summary>A fresh server (seeded state) and a fresh app start with no stored login.</summary>
        public static async Task StartApp()
        {
            await StopServer();
            server = ServerApp.Start(url);
            AndroidHost.Reset();
            AndroidHost.Start();
        }

        public static async Task StopServer()
        {
            if (server != null)
            {
                await server.StopAsync();
                await server.DisposeAsync();
                server = null;
            }
        }

        /// <summary>Starts the app and logs in through the login page, as a user does.</summary>
        public static async Task StartLoggedIn(string email = DemoEmail, string password = DemoPassword)
        {
            await StartApp();
            await Seen("[nav] //LoginPage");
            var vm = await Vm<LoginViewModel>();
            await OnMain(() =>
            {
                vm.Email = email;
                vm.Password = password;
                vm.LoginCommand.Execute(null);
            });
            await Seen("[nav] //DashboardPage");
            await Settled();
        }

        public static Task<string> Seen(string text, int seconds = 15) =>
            AndroidHost.WaitFor(l => l.Contains(text), TimeSpan.FromSeconds(seconds));

        public static bool Shown(string text) => AndroidHost.Record.Any(l => l.Contains(text));

        /// <summary>Waits until the app's busy dialogs are all hidden again.</summary>
        public static async Task Settled()
        {
            for (var i = 0; i < 100; i++)
            {
                var lines = AndroidHost.Record;
                if (lines.Count(l => l.StartsWith("[loading] ")) <= lines.Count(l => l == "[loading hidden]"))
                {
                    await Task.Delay(200);
                    lines = AndroidHost.Record;
                    if (lines.Count(l => l.StartsWith("[loading] ")) <= lines.Count(l => l == "[loading hidden]"))
                    {
                        return;
                    }
                }
                await Task.Delay(100);
            }
        }

        public static Task OnMain(Action action) => AndroidHost.OnMain(action);

        public static Task Go(string route) => AndroidHost.OnMain(() => Shell.Current.GoToAsync(route));

        public static Task Run(ICommand command, object parameter = null) => AndroidHost.OnMain(() => command.Execute(parameter));

        /// <summary>The page now shown, once it is of type T.</summary>
        public static async Task<T> Page<T>(int seconds = 15) where T : Page
        {
            for (var i = 0; i < seconds * 10; i++)
            {
                var page = await AndroidHost.OnMain(() => AndroidHost.CurrentPage);
                if (page is T t)
                {
                    return t;
                }
                await Task.Delay(100);
            }
            throw new TimeoutException("The page shown is " + (await AndroidHost.OnMain(() => AndroidHost.CurrentPage))?.GetType().Name + ", not " + typeof(T).Name);
        }

        /// <summary>The binding context of the page now shown, once it is of type T.</summary>
        public static async Task<T> Vm<T>(int seconds = 15) where T : class
        {
            for (var i = 0; i < seconds * 10; i++)
            {
                var vm = await AndroidHost.OnMain(() => AndroidHost.CurrentPage?.BindingContext);
                if (vm is T t)
                {
                    return t;
                }
                await Task.Delay(100);
            }
            throw new TimeoutException("The page's view model is not " + typeof(T).Name);
        }

        /// <summary>An element and everything below it, as a renderer walks the visual tree (main thread).</summary>
        public static IEnumerable<Element> All(Element root) => AndroidHost.All(root);

        /// <summary>Waits until a condition read on the main thread holds.</summary>
        public static async Task Until(Func<bool> condition, int seconds = 15)
        {
            for (var i = 0; i < seconds * 10; i++)
            {
                if (await AndroidHost.OnMain(condition))
                {
                    return;
                }
                await Task.Delay(100);
            }
            throw new TimeoutException("The condition did not hold in time");
        }
    }
}
