// Android host stand-in: the Xamarin.Forms platform services MainActivity's Forms.Init sets up (main-thread loop, timers, sizes), and the console tee.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrisaZo.Host
{
    /// <summary>
    /// The app's main (UI) thread: one dedicated thread that runs posted work in order, and the
    /// SynchronizationContext of that thread, so `await` in app code comes back to it as on Android.
    /// </summary>
    sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        public MainLoop()
        {
            Thread = new Thread(Run) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public Thread Thread { get; }

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in work.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // On a device this would end the app; here it is printed so a run or test sees it.
                    Console.WriteLine("[unhandled] " + e);
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state) => work.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
            {
                d(state);
                return;
            }

            Exception error = null;
            using var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { d(state); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null)
            {
                throw error;
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }

    sealed class HostPlatformServices : IPlatformServices
    {
        readonly MainLoop loop;
        readonly HashSet<Timer> timers = new HashSet<Timer>();

        public HostPlatformServices(MainLoop loop)
        {
            this.loop = loop;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new HostTicker(loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        // Nothing draws, so no image is ever loaded.
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);

        public IIsolatedStorageFile GetUserStoreForApplication() => new HostStorage(Path.Combine(AndroidHost.DataDirectory, "store"));

        public void OpenUriAction(Uri uri) => Console.WriteLine("[browser] " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Post(__ =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    lock (timers) { timers.Remove(timer); }
                    timer.Dispose();
                }
            }, null));
            lock (timers) { timers.Add(timer); }
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => Console.WriteLine("[quit]");

        // Nothing is measured natively: views without a renderer have no size of their own.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
    }

    /// <summary>
    /// Animations are off, as on a device with animations turned off: they finish at once. Work
    /// inserted directly still gets frames (about 60 a second) on the main loop.
    /// </summary>
    // The app's isolated storage (Forms keeps its image cache there): a folder of the host's data folder.
    sealed class HostStorage : IIsolatedStorageFile
    {
        readonly string root;

        public HostStorage(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    sealed class HostTicker : Ticker
    {
        readonly MainLoop loop;
        Timer timer;

        public HostTicker(MainLoop loop)
        {
            this.loop = loop;
        }

        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
            timer ??= new Timer(_ => loop.Post(__ => SendSignals(16), null), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    sealed class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    sealed class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Console output goes to the real console and into the record: one entry per written line
    /// (a WriteLine call is one entry, even when its text holds line breaks).
    /// </summary>
    sealed class TeeWriter : TextWriter
    {
        readonly TextWriter console;
        readonly Action<string> record;
        readonly StringBuilder partial = new StringBuilder();

        public TeeWriter(TextWriter console, Action<string> record)
        {
            this.console = console;
            this.record = record;
        }

        public override Encoding Encoding => console.Encoding;

        public override void Write(char value)
        {
            console.Write(value);
            lock (partial)
            {
                if (value == '\n')
                {
                    Flush(partial);
                }
                else if (value != '\r')
                {
                    partial.Append(value);
                }
            }
        }

        public override void Write(string value)
        {
            foreach (var c in value ?? string.Empty)
            {
                Write(c);
            }
        }

        public override void WriteLine(string value)
        {
            console.WriteLine(value);
            lock (partial)
            {
                partial.Append(value);
                Flush(partial);
            }
        }

        void Flush(StringBuilder text)
        {
            record(text.ToString());
            text.Clear();
        }

        public override void Flush() => console.Flush();
    }
}
