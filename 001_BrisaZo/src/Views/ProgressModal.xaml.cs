/*
 * Callback signatures for reporting a completed or a failed purchase.
 */
namespace BrisaZo.Views
{
    public delegate void PurchaseCompleteDelegate(string type, string next, long spId);

    public delegate void PurchaseFailedDelegate();
}
