/*
 * Takes a photo code typed by the user, normalises it as they type, and looks up the matching
 * media for the stored attraction. The Code setter decides when SanitiseCode reshapes the text.
 * ExecuteAddCode checks for a hyphen and splits the code. It then hands the found media and the
 * attraction to ConfirmAddPhotoPage through its static properties and navigates there.
 */
using BrisaZo.Communications.PomVom;
using BrisaZo.Models.PomVom;
using BrisaZo.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Photos
{
    public class EnterCodeViewModel : BaseViewModel
    {
        private string _code;
        public string Code
        {
            get => _code;
            set
            {
                if (_code == value)
                {
                    return;
                }

                // Sanitise only when the text grows or starts from empty, so typing is corrected
                // but backspacing is not. Typing a gives "A-", while deleting from "A-" back to
                // "A" keeps "A", so the user can erase the hyphen.
                var shouldSanitise = string.IsNullOrEmpty(_code) || _code.Length < value.Length;

                _code = value;

                if (shouldSanitise)
                {
                    SanitiseCode();
                }
            }
        }

        public ICommand AddCodeCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public Attraction Attraction { get; set; }

        public EnterCodeViewModel(Attraction attraction)
        {
            Attraction = attraction;

            AddCodeCommand = new Command(ExecuteAddCode);
            CancelCommand = new Command(() => { Shell.Current.GoToAsync(".."); });
        }

        void SanitiseCode()
        {
            var original = _code;
            _code = _code.ToUpper().Trim();

            if (_code.Length == 1)
            {
                _code += "-";
            }

            // Notify only when sanitising actually changed the text, so the bound entry shows the
            // corrected value.
            if (!original.Equals(_code))
            {
                OnPropertyChanged(nameof(Code));
            }
        }

        async void ExecuteAddCode()
        {
            if (String.IsNullOrWhiteSpace(Code) || !Code.Contains("-"))
            {
                await Shell.Current.DisplayAlert("Invalid code", "Please enter a valid code and try again.", "Ok");
                return;
            }

            RunApiCommand(async () =>
            {
                // The hyphen check above guarantees at least two parts. For "AB-1234" the event
                // code is "AB" and the short code "1234"; any text after a second hyphen is
                // dropped.
                var components = Code.Split(new[] { '-' });
                var eventCode = components[0];
                var shortCode = components[1];

                var response = await PomvomServiceClient.Shared.FindMediaByCode(Attraction.Code, eventCode, shortCode);
                ConfirmAddPhotoPage.MediaItem = response.Media;
                ConfirmAddPhotoPage.Attraction = Attraction;

                Device.BeginInvokeOnMainThread(() =>
                {
                    Shell.Current.GoToAsync(nameof(ConfirmAddPhotoPage));
                });

            }, showBusyDialog: false);
        }
    }
}
