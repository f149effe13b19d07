// Stand-in for the zxing BarcodeFormat enum (package not served here).
namespace ZXing
{
    public enum BarcodeFormat
    {
        QR_CODE
    }
}
