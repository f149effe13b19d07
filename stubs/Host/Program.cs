// Android host stand-in: the app's start (MainActivity) as a console program; dialogs are answered and device input given on the console.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media;
using Xamarin.Forms;

namespace BrisaZo.Host
{
    static class Program
    {
        static async Task<int> Main()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("BRISAZO_API_URL")))
            {
                Console.Error.WriteLine("Set BRISAZO_API_URL to the server's address, e.g. http://127.0.0.1:5080/api/app/v2 (start stubs/Server first).");
                return 2;
            }

            var data = Environment.GetEnvironmentVariable("BRISAZO_HOST_DATA");
            AndroidHost.Init(string.IsNullOrEmpty(data) ? Path.Combine(Environment.CurrentDirectory, "host-data") : data);
            Console.WriteLine("[host] type an answer to a dialog (back dismisses an action sheet), or: set <Property> <text> | tap <Command> [<text>] | scan <code> | push <title> | <body> | push-tap <title> | <body> | token <token> | photo <path> | go <route> | sleep | resume; end of input quits");
            AndroidHost.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Piped input arrives at once: each line waits until the app has settled.
                Settle(TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(5));
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }

                var space = line.IndexOf(' ');
                var command = space < 0 ? line : line.Substring(0, space);
                var argument = space < 0 ? "" : line.Substring(space + 1).Trim();
                try
                {
                    if (command == "scan" && argument.Length > 0)
                    {
                        await AndroidHost.Scan(argument);
                    }
                    else if ((command == "push" || command == "push-tap") && argument.Length > 0)
                    {
                        // A push's title and body: push <title> | <body>
                        var parts = argument.Split('|', 2);
                        await AndroidHost.Push(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : "", command == "push-tap");
                    }
                    else if (command == "token" && argument.Length > 0)
                    {
                        await AndroidHost.NewPushToken(argument);
                    }
                    else if (command == "photo" && argument.Length > 0)
                    {
                        CrossMedia.PendingFiles.Enqueue(Path.GetFullPath(argument));
                    }
                    else if (command == "go" && argument.Length > 0)
                    {
                        await AndroidHost.OnMain(() => Shell.Current.GoToAsync(argument));
                    }
                    else if (command == "set" && argument.Contains(' '))
                    {
                        // As typing into the Entry bound to that property of the shown page's view model.
                        var name = argument.Substring(0, argument.IndexOf(' '));
                        var value = argument.Substring(name.Length + 1);
                        // Sets the view-model property directly through reflection, so no Entry,
                        // TextChanged event or binding converter takes part, unlike typing into an
                        // Entry bound to that property.
                        await AndroidHost.OnMain(() => AndroidHost.CurrentPage.BindingContext.GetType().GetProperty(name).SetValue(AndroidHost.CurrentPage.BindingContext, value));
                    }
                    else if (command == "tap" && argument.Length > 0)
                    {
                        // As tapping the control bound to that command of the shown page's view model (a text parameter may follow).
                        var name = argument.Split(' ')[0];
                        var parameter = argument.Length > name.Length ? argument.Substring(name.Length + 1) : null;
                        // Execute runs even when the command's CanExecute is false, whereas a
                        // Xamarin.Forms Button bound to that command is disabled and cannot be
                        // tapped.
                        await AndroidHost.OnMain(() => ((System.Windows.Input.ICommand)AndroidHost.CurrentPage.BindingContext.GetType().GetProperty(name).GetValue(AndroidHost.CurrentPage.BindingContext)).Execute(parameter));
                    }
                    else if (line == "sleep")
                    {
                        AndroidHost.Sleep();
                    }
                    else if (line == "resume")
                    {
                        AndroidHost.Resume();
                    }
                    else
                    {
                        await AndroidHost.Answer(line);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("[host] " + e.Message);
                }
            }

            // Let what the last lines started finish before quitting.
            Settle(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(60));
            return 0;
        }

        // Waits until nothing has been printed for `quiet` (at most `most`).
        static void Settle(TimeSpan quiet, TimeSpan most)
        {
            var until = DateTime.UtcNow + most;
            var count = -1;
            while (count != AndroidHost.Record.Count && DateTime.UtcNow < until)
            {
                count = AndroidHost.Record.Count;
                Thread.Sleep(quiet);
            }
        }
    }
}
