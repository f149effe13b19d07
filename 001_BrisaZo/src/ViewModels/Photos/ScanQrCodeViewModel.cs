/*
 * Attaches the media behind a QR code to the user's account, whether the code was scanned or
 * typed. ExecuteScan wraps typed text in a ZXing Result, so both paths meet in ExecuteScanResult.
 * That method looks up the account behind the code and rejects it when the result is null or has
 * no unique ids. Otherwise it adds the media and replaces the scan page with the photo list.
 * IsScanning is cleared at the first result, so repeated camera callbacks do nothing.
 */
using BrisaZo.Communications;
using BrisaZo.Communications.PomVom;
using BrisaZo.Communications.PomVom.Responses;
using BrisaZo.Interfaces;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing;

namespace BrisaZo.ViewModels.Photos
{
    public class ScanQrCodeViewModel : BaseViewModel
    {
        public ICommand CancelCommand { get; set; }
        public ICommand ScanResultCommand { get; set; }
        public ICommand ScanCommand { get; set; }
        public string QrCode { get; set; }

        public bool IsScanning { get; set; }

        public ScanQrCodeViewModel()
        {
            IsScanning = true;
            CancelCommand = new Command(() => Shell.Current.GoToAsync(".."));
            ScanResultCommand = new Command(ExecuteScanResult);
            ScanCommand = new Command(ExecuteScan);
        }


        void ExecuteScan(object p)
        {
            if (string.IsNullOrEmpty(QrCode))
            {
                return;
            }
            // Only the result's text is used later, so the raw bytes and result points are left
            // empty.
            ExecuteScanResult(new Result(QrCode, new byte[0], new ResultPoint[0], BarcodeFormat.QR_CODE));
        }

        void ExecuteScanResult(object p)
        {
            // Only the first result is processed. Nothing in this class sets IsScanning back to
            // true.
            if (!IsScanning)
                return;
            
            IsScanning = false;
            OnPropertyChanged(nameof(IsScanning));
            var scanResult = (Result)p;
            RunApiCommand(async () =>
            {
                try
                {
                    AccountResponse account = await PomvomServiceClient.Shared.GetQrCodeAccount(scanResult.Text);
                    if (account == null || account.UniqueIds.Count() == 0)
                    {
                        throw new Exception("Invalid account");
                    }
                    await PomvomServiceClient.Shared.AddMediaToAccount(scanResult.Text);
                    // Pops the scan page, then opens the photo list. This runs on the main thread
                    // because Shell navigation is UI work.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Shell.Current.GoToAsync("..");
                        await Shell.Current.GoToAsync("PhotosIndexPage");
                    });
                }
                catch (Exception e)
                {
                    // On any failure the scan page is popped before the exception is rethrown to
                    // RunApiCommand.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Shell.Current.GoToAsync("..");
                    });
                    throw e;
                }
            });
        }
    }
}
