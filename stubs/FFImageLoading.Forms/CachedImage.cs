// Stand-in for the FFImageLoading CachedImage control (package not served here): a plain Xamarin.Forms Image.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>An Image (Source, Aspect and the rest come from Xamarin.Forms.Image).</summary>
    public class CachedImage : Image
    {
    }
}
