// Stand-in for the zxing EncodingOptions (package not served here): the size of a barcode image to make.
namespace ZXing.Common
{
    public class EncodingOptions
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }
}
