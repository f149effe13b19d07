// Android host stand-in: what MainActivity does for the app (Forms set-up, device services, app links, dialogs, start/sleep/resume), shared by Program.Main and the tests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrisaZo.Auth;
using BrisaZo.Interfaces;
using BrisaZo.Notifications;
using Plugin.FirebasePushNotification;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace BrisaZo.Host
{
    public static class AndroidHost
    {
        static readonly object gate = new object();
        static readonly List<string> record = new List<string>();
        static int recordGeneration;
        static TaskCompletionSource<bool> recordChanged = NewSignal();
        static readonly object subscriber = new object();
        // Dialogs shown and not answered yet, oldest first (main thread only).
        static readonly List<Dialog> pending = new List<Dialog>();
        static MainLoop loop;

        /// <summary>The host's data folder (SecureStorage file, cache, album, sign-in id).</summary>
        public static string DataDirectory { get; private set; }

        /// <summary>Answers for dialogs still to come: each new alert, prompt or action sheet takes the next one.</summary>
        public static ConcurrentQueue<string> Answers { get; } = new ConcurrentQueue<string>();

        /// <summary>Codes the camera (IQrScanningService) hands back, in order; a scan waits until one is there.</summary>
        public static ConcurrentQueue<string> QrCodes { get; } = new ConcurrentQueue<string>();

        public static Page CurrentPage => Shell.Current?.CurrentPage;

        /// <summary>Every line printed since the last ClearRecord (a snapshot).</summary>
        public static IReadOnlyList<string> Record
        {
            get { lock (gate) { return record.ToArray(); } }
        }

        /// <summary>
        /// Sets up Xamarin.Forms and the device as MainActivity does before LoadApplication. Once per
        /// process: later calls do nothing.
        /// </summary>
        public static void Init(string dataDirectory)
        {
            lock (gate)
            {
                if (loop != null)
                {
                    return;
                }

                DataDirectory = Path.GetFullPath(dataDirectory);
                Directory.CreateDirectory(DataDirectory);
                Console.SetOut(new TeeWriter(Console.Out, AddRecord));

                loop = new MainLoop();
                Device.PlatformServices = new HostPlatformServices(loop);
                Device.Info = new HostDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);

                DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
                DependencyService.RegisterSingleton<INotificationManager>(new HostNotificationManager());
                DependencyService.RegisterSingleton<IQrScanningService>(new HostQrScanningService());
                DependencyService.RegisterSingleton<ISavePhotosToAlbum>(new HostSavePhotosToAlbum());
                DependencyService.RegisterSingleton<IQrCodeRenderer>(new HostQrCodeRenderer());
                DependencyService.RegisterSingleton<IAppleSignInService>(new HostAppleSignInService());

                Xamarin.Essentials.Platform.Init(DataDirectory);
                // As MainActivity.OnNewIntent: the link goes to the app on the main thread.
                Xamarin.Essentials.Platform.AppLinkReceived = link => loop.Post(_ =>
                {
                    Console.WriteLine("[app link] " + link);
                    App.Current?.FireOnNewIntent(link);
                }, null);

                MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) => Show(AlertDialog(args)));
                MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, args) => Show(PromptDialog(args)));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) => Show(SheetDialog(args)));
            }
        }

        /// <summary>
        /// On the main thread: creates the app (new App()), shows its MainPage, SendStart(). Blocks
        /// until done; returns the App.
        /// </summary>
        public static App Start()
        {
            var started = Block(OnMain(() =>
            {
                var app = new App();
                app.PageAppearing += (s, page) => Enable(page);
                Enable(app.MainPage);
                if (app.MainPage is Shell shell)
                {
                    // Shell raises Navigated once the shown content has appeared, so the App
                    // constructor's own navigation is printed here too.
                    string shown = null;
                    void Shown(string location)
                    {
                        // Shell repeats a location when a held Navigated event fires late; printed once.
                        if (location != shown)
                        {
                            shown = location;
                            Console.WriteLine("[nav] " + location);
                        }
                    }

                    shell.Navigated += (s, e) =>
                    {
                        Enable(shell.CurrentPage);
                        Shown(e.Current?.Location?.ToString());
                    };
                    // As the platform does once a modal page is popped: the page beneath it appears again.
                    app.ModalPopped += (s, e) => loop.Post(_ =>
                    {
                        Shown(shell.CurrentState?.Location?.ToString());
                        shell.CurrentPage?.SendAppearing();
                    }, null);
                    shell.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == nameof(Shell.CurrentState))
                        {
                            ShowContent(shell);
                        }
                    };
                    ShowContent(shell);
                }

                app.SendStart();
                app.MainPage.SendAppearing();
                return app;
            }));
            // One more turn of the loop, so the first page is made and has appeared.
            Block(OnMain(() => { }));
            return started;
        }

        /// <summary>The app goes to the background (Application.SendSleep on the main thread). Blocks until done.</summary>
        public static void Sleep()
        {
            Block(OnMain(() =>
            {
                Console.WriteLine("[sleep]");
                Application.Current.SendSleep();
            }));
        }

        /// <summary>The app comes back (Application.SendResume on the main thread). Blocks until done.</summary>
        public static void Resume()
        {
            Block(OnMain(() =>
            {
                Console.WriteLine("[resume]");
                Application.Current.SendResume();
            }));
        }

        /// <summary>
        /// For a fresh Start: drops pending dialogs and queued answers, codes and photos, logs out
        /// (AuthService.Logout, which empties SecureStorage), disconnects NotificationClient and clears
        /// the record. Blocks until done.
        /// </summary>
        public static void Reset()
        {
            Block(OnMain(async () =>
            {
                pending.Clear();
                Answers.Clear();
                QrCodes.Clear();
                CrossMedia.PendingFiles.Clear();
                AuthService.Shared.Logout();
                try
                {
                    await NotificationClient.Shared.DisconnectAsync();
                }
                catch (Exception e)
                {
                    Console.WriteLine("[reset] disconnect failed: " + e.Message);
                }
            }));
            ClearRecord();
        }

        public static Task OnMain(Action action) => OnMain(() =>
        {
            action();
            return true;
        });

        public static Task<T> OnMain<T>(Func<T> func)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            loop.Post(_ =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            return done.Task;
        }

        public static Task OnMain(Func<Task> func) => OnMain(async () =>
        {
            await func();
            return true;
        });

        public static Task<T> OnMain<T>(Func<Task<T>> func)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            loop.Post(async _ =>
            {
                try
                {
                    done.SetResult(await func());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            return done.Task;
        }

        /// <summary>
        /// The camera sees a code: the shown page's scanning ZXingScannerView takes it, as its renderer
        /// hands it on; with none, it goes to IQrScanningService (QrCodes).
        /// </summary>
        public static Task Scan(string code) => OnMain(() =>
        {
            var scanner = CurrentPage == null ? null : All(CurrentPage).OfType<ZXingScannerView>().FirstOrDefault(v => v.IsScanning);
            if (scanner == null)
            {
                QrCodes.Enqueue(code);
                return;
            }

            Console.WriteLine("[camera] scanned " + code);
            scanner.SendScanResult(new Result(code, new byte[0], new ResultPoint[0], BarcodeFormat.QR_CODE));
        });

        /// <summary>A push with this title and body arrives (tapped false) or is tapped, as the push service hands it on.</summary>
        public static Task Push(string title, string body, bool tapped) => OnMain(() =>
        {
            Console.WriteLine($"[push{(tapped ? " tapped" : "")}] {title}: {body}");
            var data = new Dictionary<string, object> { ["title"] = title, ["body"] = body };
            if (tapped)
            {
                PushService.OpenNotification(data);
            }
            else
            {
                PushService.ReceiveNotification(data);
            }
        });

        /// <summary>The push service hands the app a new token.</summary>
        public static Task NewPushToken(string token) => OnMain(() =>
        {
            Console.WriteLine("[push token] " + token);
            PushService.RefreshToken(token);
        });

        static FirebasePushNotificationManager PushService => (FirebasePushNotificationManager)CrossFirebasePushNotification.Current;

        /// <summary>An element and everything below it, as a renderer walks the visual tree (main thread).</summary>
        public static IEnumerable<Element> All(Element root) =>
            new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(All));

        /// <summary>
        /// Answers the oldest pending dialog with the answer (true), or, with none pending, queues it
        /// in Answers for the next one (false). An answer the pending dialog has no button for is
        /// printed and dropped (false). Alerts: "accept"/"cancel" or a button's text; prompts: the
        /// text ("cancel" or the cancel button's text cancels); action sheets: a button's text.
        /// </summary>
        public static Task<bool> Answer(string answer) => OnMain(() =>
        {
            if (pending.Count == 0)
            {
                Answers.Enqueue(answer);
                Console.WriteLine("[queued answer] " + answer);
                return false;
            }

            return Apply(pending[0], answer);
        });

        /// <summary>
        /// Waits until a line of the record (since the last ClearRecord, including lines already
        /// there) matches; returns it. Throws TimeoutException, listing the record, when none does in time.
        /// </summary>
        public static async Task<string> WaitFor(Func<string, bool> match, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            var seen = 0;
            int generation;
            lock (gate)
            {
                generation = recordGeneration;
            }

            while (true)
            {
                Task changed;
                lock (gate)
                {
                    if (generation != recordGeneration)
                    {
                        generation = recordGeneration;
                        seen = 0;
                    }

                    for (; seen < record.Count; seen++)
                    {
                        if (match(record[seen]))
                        {
                            return record[seen];
                        }
                    }

                    changed = recordChanged.Task;
                }

                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                {
                    throw new TimeoutException($"No matching line within {timeout}. Record:\n" + string.Join("\n", Record.TakeLast(60)));
                }

                await Task.WhenAny(changed, Task.Delay(left));
            }
        }

        public static void ClearRecord()
        {
            lock (gate)
            {
                record.Clear();
                recordGeneration++;
            }
        }

        static void AddRecord(string line)
        {
            TaskCompletionSource<bool> changed;
            lock (gate)
            {
                record.Add(line);
                changed = recordChanged;
                recordChanged = NewSignal();
            }

            changed.TrySetResult(true);
        }

        static TaskCompletionSource<bool> NewSignal() => new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        static T Block<T>(Task<T> task)
        {
            Block((Task)task);
            return task.Result;
        }

        static void Block(Task task)
        {
            if (Thread.CurrentThread == loop.Thread)
            {
                throw new InvalidOperationException("Call this off the main thread.");
            }

            task.GetAwaiter().GetResult();
        }

        // As the Shell renderer does for the shown ShellContent, on the next turn of the loop: the
        // page of a ContentTemplate is made only then, and then appears.
        static void ShowContent(Shell shell)
        {
            loop.Post(_ =>
            {
                if (shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
                {
                    Enable(content.GetOrCreateContent());
                }
            }, null);
        }

        // As a renderer does once the page is on screen: Xamarin.Forms holds a page's dialogs until then.
        static void Enable(Page page)
        {
            if (page != null && !page.IsPlatformEnabled)
            {
                page.IsPlatformEnabled = true;
            }
        }

        sealed class Dialog
        {
            public string Kind;
            // The answer's effect, or null when the dialog has no such button.
            public Func<string, Action> Match;
        }

        static bool Same(string a, string b) => b != null && string.Equals(a?.Trim(), b, StringComparison.OrdinalIgnoreCase);

        static Dialog AlertDialog(AlertArguments args)
        {
            Console.WriteLine($"[alert] {args.Title}: {args.Message}");
            Console.WriteLine("[buttons] " + (args.Accept != null ? args.Accept + " | " : "") + args.Cancel);
            return new Dialog
            {
                Kind = "alert",
                Match = answer =>
                {
                    if (args.Accept != null && (Same(answer, "accept") || Same(answer, args.Accept)))
                    {
                        return () => args.SetResult(true);
                    }

                    if (Same(answer, "cancel") || Same(answer, args.Cancel))
                    {
                        return () => args.SetResult(false);
                    }

                    return null;
                }
            };
        }

        static Dialog PromptDialog(PromptArguments args)
        {
            Console.WriteLine($"[prompt] {args.Title}: {args.Message}");
            Console.WriteLine($"[buttons] {args.Accept} | {args.Cancel} (answer with the text, or cancel)");
            return new Dialog
            {
                Kind = "prompt",
                Match = answer => () => args.SetResult(Same(answer, "cancel") || Same(answer, args.Cancel) ? null : answer)
            };
        }

        static Dialog SheetDialog(ActionSheetArguments args)
        {
            var buttons = new[] { args.Destruction }.Concat(args.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { args.Cancel }).Where(b => b != null).ToList();
            Console.WriteLine($"[sheet] {args.Title}");
            Console.WriteLine("[buttons] " + string.Join(" | ", buttons));
            return new Dialog
            {
                Kind = "sheet",
                Match = answer =>
                {
                    // As Android's back button: the sheet is dismissed and answers null.
                    if (Same(answer, "back"))
                    {
                        return () => args.SetResult(null);
                    }

                    var chosen = Same(answer, "cancel") && args.Cancel != null ? args.Cancel : buttons.FirstOrDefault(b => Same(answer, b));
                    return chosen == null ? null : () => args.SetResult(chosen);
                }
            };
        }

        static void Show(Dialog dialog)
        {
            // Shown on the main thread, as the platform does.
            if (Thread.CurrentThread != loop.Thread)
            {
                loop.Post(_ => Show(dialog), null);
                return;
            }

            pending.Add(dialog);
            if (Answers.TryDequeue(out var answer))
            {
                Apply(dialog, answer);
            }
        }

        static bool Apply(Dialog dialog, string answer)
        {
            var effect = dialog.Match(answer);
            if (effect == null)
            {
                Console.WriteLine($"[unknown answer] {answer} (the {dialog.Kind} stays open)");
                return false;
            }

            pending.Remove(dialog);
            Console.WriteLine($"[answered] {dialog.Kind}: {answer}");
            effect();
            return true;
        }
    }
}
