/*
 * Edits one ticket claim's guest first name, last name and photo, then sends them to the server.
 * The constructor copies the claim's current values into editable state. ExecuteTakePhoto replaces
 * ImageData from the camera or the photo library. ExecuteSave checks that all three values are
 * present, then calls AddGuestDetails and returns to the previous page. Photo and ShowCameraIcon
 * are both computed from ImageData, so any change to ImageData must be followed by notifications
 * for them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using FFImageLoading;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Resources;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Tickets
{
    public class TicketSetupViewModel : BaseViewModel
    {
        private TicketClaim Context { get; set; }        
        public string FirstName { get; set; }
        public string LastName { get; set; }
        private byte[] ImageData { get; set; }
        /// <summary>
        /// True for null or zero-length data, the same test that Photo and ExecuteSave use.
        /// </summary>
        public bool ShowCameraIcon => ImageData == null || ImageData.Length == 0;
        public ImageSource Photo
        {
            get
            {
                if (ImageData == null || ImageData.Length == 0)
                {
                    return null;
                }

                // The factory makes a fresh stream each time the source asks for it.
                return ImageSource.FromStream(() => new MemoryStream(ImageData));
            }
        }

        public ICommand SaveCommand { get; set; }
        public ICommand TakePhotoCommand { get; set; }

        public TicketSetupViewModel(TicketClaim context)
        {
            Context = context;

            SaveCommand = new Command(ExecuteSave);
            TakePhotoCommand= new Command(ExecuteTakePhoto);

            FirstName = Context.FirstName;
            LastName = Context.LastName;
            ImageData = Context.Image;
        }

        private async void ExecuteTakePhoto()
        {
            MediaFile mediaFile = null;

            var optionsArray = new List<string>();

            if (CrossMedia.Current.IsCameraAvailable)
            {
                optionsArray.Add("Take photo");
            }

            optionsArray.Add("Choose from library");

            // When the camera is unavailable the library is the only option, so the sheet is
            // skipped.
            bool useLibrary = optionsArray.Count == 1;

            if (useLibrary == false)
            {
                var selection = await App.Current.MainPage.DisplayActionSheet("Assign photo", "Cancel", null, optionsArray.ToArray());
                // Cancel, or dismissing the sheet (null), keeps the current photo.
                if (selection == "Cancel" || selection == null)
                {
                    return;
                }
                // Any other selection, which here can only be Take photo, uses the camera.
                useLibrary = selection == "Choose from library";
            }

            if (useLibrary)
            {
                mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium
                });
            }
            else
            {
                mediaFile = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    DefaultCamera = CameraDevice.Front,
                    PhotoSize = PhotoSize.Medium
                });
            }

            // A null file means the picker or camera closed without a photo, and the current image
            // is kept.
            if (mediaFile == null)
                return;

            using (mediaFile)
            using (var stream = mediaFile.GetStreamWithImageRotatedForExternalStorage())
            {
                ImageData = stream.ToByteArray();

                OnPropertyChanged(nameof(Photo));
                OnPropertyChanged(nameof(ShowCameraIcon));
            }
        }

        private void ExecuteSave()
        {
            // Names are checked first, then the photo, and the first missing value stops the save
            // with its own warning.
            if (string.IsNullOrEmpty(FirstName))
            {
                ShowWarning("Please enter a first name for this ticket");
                return;
            }

            if (string.IsNullOrEmpty(LastName))
            {
                ShowWarning("Please enter a last name for this ticket");
                return;
            }

            if (ImageData == null || ImageData.Length == 0)
            {
                ShowWarning("Please take a photo for this ticket");
                return;
            }

            RunApiCommand(async () =>
            {
                await ServiceClient.Shared.AddGuestDetails(Context, FirstName, LastName, ImageData);

                // Navigation back is posted to the main thread from inside the API callback.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _ = Shell.Current.GoToAsync("..");
                });
            }, "Saving");
        }
    }
}
