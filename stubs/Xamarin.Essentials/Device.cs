// Stand-in for Xamarin.Essentials' DeviceInfo, VersionTracking, FileSystem and Share (the served package only throws here): this machine's answers.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Name => Environment.MachineName;
    }

    public static class VersionTracking
    {
        // The version of the app assembly (BrisaZo), as Major.Minor.Build.
        public static string CurrentVersion => AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => a.GetName())
            .FirstOrDefault(n => n.Name == "BrisaZo")?.Version?.ToString(3);
    }

    public static class FileSystem
    {
        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Platform.DataDirectory, "cache")).FullName;
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            Console.WriteLine($"[share] {request.Title} {request.File?.FullPath}");
            return Task.CompletedTask;
        }
    }
}
