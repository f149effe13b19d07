// Stand-in for the FFImageLoading Stream helper (package not served here): reads a stream into a byte array.
using System.IO;

namespace FFImageLoading
{
    public static class StreamExtensions
    {
        /// <summary>Reads the stream from its current position to its end.</summary>
        public static byte[] ToByteArray(this Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
