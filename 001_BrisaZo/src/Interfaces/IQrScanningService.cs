/*
 * Asynchronous QR scan whose result is returned as a string.
 */
using System.Threading.Tasks;

namespace BrisaZo.Interfaces
{
    public interface IQrScanningService
    {
        Task<string> ScanAsync();
    }
}
