// Stand-in for Plugin.Media (package not served here): the camera and the photo library hand back the next image file queued by the host or a test.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        // Device input: image file paths that the next Pick/Take calls hand back, in order.
        public static readonly ConcurrentQueue<string> PendingFiles = new ConcurrentQueue<string>();

        public static IMedia Current { get; } = new QueuedMedia();

        class QueuedMedia : IMedia
        {
            public bool IsCameraAvailable => true;

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(Next());

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Next());

            static MediaFile Next() => PendingFiles.TryDequeue(out var path) ? new MediaFile(path) : null;
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Full,
        Medium
    }

    public enum CameraDevice
    {
        Rear,
        Front
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }
        public PhotoSize PhotoSize { get; set; }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        // The handed-back file is already upright, so the rotated stream is the file itself.
        public Stream GetStreamWithImageRotatedForExternalStorage() => GetStream();

        // Nothing to release: the handed-back file stays where it was, and each stream is the caller's.
        public void Dispose()
        {
        }
    }
}
