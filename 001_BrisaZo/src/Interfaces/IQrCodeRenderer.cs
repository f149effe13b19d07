/*
 * Turns a barcode string into a stream of QR code bitmap data.
 */
using System.IO;

namespace BrisaZo.Interfaces
{
    public interface IQrCodeRenderer
    {
        Stream GetQrCodeBitmapStream(string barcode);
    }
}
