// Stand-in for Xamarin.Essentials' Browser (the served package only throws here): prints each address, fetches only the configured server's, hands bpbapp:// links to the host.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        static readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred) => OpenAsync(new Uri(uri), launchMode);

        public static async Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred)
        {
            Console.WriteLine($"[browser] {uri.OriginalString}");
            if (uri.Scheme == "bpbapp")
            {
                Platform.AppLinkReceived?.Invoke(uri.OriginalString);
                return true;
            }

            var api = Environment.GetEnvironmentVariable("BRISAZO_API_URL");
            var server = api == null ? null : new Uri(api);
            if (server == null || uri.Scheme != server.Scheme || uri.Host != server.Host || uri.Port != server.Port)
            {
                return true;
            }

            // Redirects are followed one by one, so each address along the way goes through the same rules.
            using var response = await http.GetAsync(uri);
            var location = response.Headers.Location;
            if ((int)response.StatusCode >= 300 && (int)response.StatusCode < 400 && location != null)
            {
                return await OpenAsync(new Uri(uri, location), launchMode);
            }
            return true;
        }
    }
}
