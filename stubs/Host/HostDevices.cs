// Android host stand-in: the device services the Android head registers for the app's own interfaces (notifications, camera, album, QR image, Apple sign-in).
using System;
using System.IO;
using System.Threading.Tasks;
using BrisaZo.Enums;
using BrisaZo.Interfaces;
using BrisaZo.Models;

namespace BrisaZo.Host
{
    sealed class HostNotificationManager : INotificationManager
    {
        public void Initialize()
        {
        }

        public void SendNotification(string title, string message) => Console.WriteLine($"[notification] {title}: {message}");
    }

    /// <summary>
    /// The camera: stays open until a code is given (AndroidHost.QrCodes, or `scan &lt;code&gt;` on the console).
    /// </summary>
    sealed class HostQrScanningService : IQrScanningService
    {
        public async Task<string> ScanAsync()
        {
            Console.WriteLine("[camera] scanning");
            string code;
            while (!AndroidHost.QrCodes.TryDequeue(out code))
            {
                await Task.Delay(50);
            }

            Console.WriteLine("[camera] scanned " + code);
            return code;
        }
    }

    sealed class HostSavePhotosToAlbum : ISavePhotosToAlbum
    {
        public async Task<bool> SavePhotosWithStreamAsync(Stream stream)
        {
            var folder = Path.Combine(AndroidHost.DataDirectory, "album");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".jpg");
            using (var file = File.Create(path))
            {
                await stream.CopyToAsync(file);
            }

            Console.WriteLine("[album] " + path);
            return true;
        }
    }

    sealed class HostQrCodeRenderer : IQrCodeRenderer
    {
        // A blank (white) 1x1 PNG: nothing draws the code here.
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==");

        public Stream GetQrCodeBitmapStream(string barcode) => new MemoryStream(BlankPng, false);
    }

    /// <summary>
    /// Sign-in stand-in: always available; the identity token names this machine's account (an id
    /// kept in the data folder), so the same machine signs in to the same account.
    /// </summary>
    sealed class HostAppleSignInService : IAppleSignInService
    {
        public bool IsAvailable => true;

        public Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId) => Task.FromResult(AppleSignInCredentialState.Authorized);

        public Task<AppleAccount> SignInAsync()
        {
            var idFile = Path.Combine(AndroidHost.DataDirectory, "apple-id");
            if (!File.Exists(idFile))
            {
                File.WriteAllText(idFile, Guid.NewGuid().ToString("N"));
            }

            var token = "apple-" + File.ReadAllText(idFile).Trim();
            Console.WriteLine("[apple sign-in] " + token);
            return Task.FromResult(new AppleAccount { Token = token });
        }
    }
}
