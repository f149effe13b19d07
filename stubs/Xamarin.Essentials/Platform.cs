// Stand-in for Xamarin.Essentials' Platform (the served package only throws here): the host's hooks, its data folder and its app-link relay.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static string dataDirectory;

        // Called with a bpbapp:// address the stand-in browser reaches, as the device would hand it to the app.
        public static Action<string> AppLinkReceived;

        public static void Init(string dataDirectory)
        {
            Directory.CreateDirectory(dataDirectory);
            Platform.dataDirectory = dataDirectory;
        }

        internal static string DataDirectory => dataDirectory ?? throw new InvalidOperationException("Platform.Init was not called");
    }
}
