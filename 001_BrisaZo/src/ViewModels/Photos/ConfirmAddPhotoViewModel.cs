/*
 * Confirms adding one photo, given as a media item with its attraction, to the user's account. Add
 * sends the item through the shared photo service client inside RunApiCommand. Once that call
 * returns, it navigates up three levels to PhotosIndexPage. Cancel only goes back one page.
 */
using BrisaZo.Communications.PomVom;
using BrisaZo.Models.PomVom;
using BrisaZo.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Photos
{
    public class ConfirmAddPhotoViewModel : BaseViewModel
    {
        public ICommand AddCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public MediaItem MediaItem { get; set; }
        public Attraction Attraction { get; set; }

        public ConfirmAddPhotoViewModel(MediaItem mediaItem, Attraction attraction)
        {
            MediaItem = mediaItem;
            Attraction = attraction;

            AddCommand = new Command(ExecuteAdd);
            CancelCommand = new Command(ExecuteCancel);
        }

        void ExecuteAdd()
        {
            RunApiCommand(async () =>
            {
                await PomvomServiceClient.Shared.AddMediaItemToAccount(MediaItem);

                // Navigation is posted to the main thread because the awaited service call may
                // resume on another thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Shell.Current.GoToAsync("../../../PhotosIndexPage");
                });
            }, showBusyDialog: false);
        }

        void ExecuteCancel()
        {
            Shell.Current.GoToAsync("..");
        }
    }
}
