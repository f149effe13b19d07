/*
 * Backs the photos dashboard. Three of its commands only navigate to Shell routes: the photo list,
 * QR scanning and attraction selection. Setup fetches the user's photo account, and help opens the
 * support site in the browser. The account id that ExecuteSetupAccount stores on the shared media
 * client is what PhotosIndexViewModel reads as its AccountCode when that view model is
 * constructed.
 */
using System;
using System.Net.Http;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Communications.Responses;
using BrisaZo.Models;
using BrisaZo.Models.PomVom;
using BrisaZo.ViewModels;
using BrisaZo.Views.Photos;
using Xamarin.Forms;
using Xamarin.Essentials;
using ZXing;
using BrisaZo.Interfaces;
using BrisaZo.Communications.PomVom;
using BrisaZo.Communications.PomVom.Responses;
using Xamarin.CommunityToolkit.ObjectModel;
using Device = Xamarin.Forms.Device;
using System.Runtime.CompilerServices;
using BrisaZo.Views;

namespace BrisaZo.ViewModels.Photos
{
    public class PhotosDashboardViewModel : BaseViewModel
    {
        public ICommand ViewPhotosCommand { get; set; }
        public ICommand ScanQrCommand { get; set; }
        public ICommand EnterCodeCommand { get; set; }
        public ICommand SetupAccountCommand { get; set; }
        public ICommand HelpCommand { get; set; }


        public PhotosDashboardViewModel()
        {
            ViewPhotosCommand = new Command(() =>
            {
                Shell.Current.GoToAsync("PhotosIndexPage");
            });
            ScanQrCommand = new Command(() =>
            {
                Shell.Current.GoToAsync("ScanQrCodePage");
            });
            EnterCodeCommand = new Command(() =>
            {
                Shell.Current.GoToAsync("SelectAttractionPage");
            });

            SetupAccountCommand = new Command(ExecuteSetupAccount);
            HelpCommand = new Command(ExecuteHelp);
        }

        /// <summary>
        /// The account request runs inside RunApiCommand. Any exception it throws is caught here,
        /// so the user gets an alert and is sent back one page rather than staying on a dashboard
        /// with no account id set.
        /// </summary>
        void ExecuteSetupAccount()
        {
            RunApiCommand(async () =>
            {
                try
                {
                    var account = await ServiceClient.Shared.GetPomVomAccount();
                    // The id is kept on the shared client, so later media requests and the photo
                    // list page read it from there rather than from this view model.
                    PomvomServiceClient.Shared.AccountId = account.AccountId;
                }
                catch (System.Exception)
                {
                    Application.Current.MainPage.DisplayAlert("Request failed", "Unable to access your photo account. Please try again.", "Ok");
                    Shell.Current.GoToAsync("..");
                }
                
            });
        }


        /// <summary>
        /// This is async void because it serves as a command handler. The try block catches a
        /// failure to launch the external browser, and the alert then gives the same support
        /// address as plain text instead.
        /// </summary>
        async void ExecuteHelp()
        {
            try
            {
                await Browser.OpenAsync(new Uri("https://support.pomvom.com/"), BrowserLaunchMode.External);
            }
            catch (System.Exception)
            {
                Application.Current.MainPage.DisplayAlert("Unexpected error", "Unable to open your web browser. Please visit https://support.pomvom.com/ for help and support.", "Ok");
            }

        }
    }
}
