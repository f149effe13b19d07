// Stand-in for the zxing Result and ResultPoint types (package not served here): plain data holders.
namespace ZXing
{
    /// <summary>A decoded barcode: its text, raw bytes, points and format.</summary>
    public class Result
    {
        public Result(string text, byte[] rawBytes, ResultPoint[] resultPoints, BarcodeFormat format)
        {
            Text = text;
            RawBytes = rawBytes;
            ResultPoints = resultPoints;
            BarcodeFormat = format;
        }

        public string Text { get; }

        public byte[] RawBytes { get; }

        public ResultPoint[] ResultPoints { get; }

        public BarcodeFormat BarcodeFormat { get; }
    }

    /// <summary>A point where a barcode was found.</summary>
    public class ResultPoint
    {
    }
}
