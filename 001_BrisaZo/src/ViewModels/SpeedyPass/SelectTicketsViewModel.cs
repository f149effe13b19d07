/*
 * Lets a visitor pick valid eTickets and buy Speedy Passes for them at the level passed in.
 * Loading wraps each ticket in a SpeedyPassSelection, and the toggle command flips its IsSelected
 * flag. Purchasing sends the selected barcodes and the level to the service, which returns a
 * payment URL. On Android that URL opens in the browser and the result comes back as an app link
 * through App.Current.OnNewIntent; elsewhere PurchasePage shows it and reports back through static
 * events. _isPurchasing blocks overlapping purchases, and the result paths detach the handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Communications.Responses;
using BrisaZo.Models;
using BrisaZo.Views;
using BrisaZo.Views.SpeedyPass;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.SpeedyPass
{
    public class SelectTicketsViewModel : BaseViewModel
    {
        /// <summary>
        /// Read and written only under lock(this); set when a purchase starts and cleared by the
        /// failure paths and by the app link handler.
        /// </summary>
        bool _isPurchasing = false;

        public ObservableCollection<SpeedyPassSelection> Items { get; set; }
        public ICommand LoadTicketsCommand { get; set; }
        public ICommand ToggleSelectedCommand { get; set; }
        public ICommand PurchaseCommand { get; set; }
        /// <summary>
        /// Computed on each read and true only when at least one row is selected; the toggle
        /// command raises its change.
        /// </summary>
        public bool CanPurchase { get { return Items.Count > 0 && Items.Any(x => x.IsSelected); } }
        public bool ShowNoTickets { get; set; }

        SpeedyPassLevel SpeedyPassLevel { get; set; }

        public SelectTicketsViewModel(SpeedyPassLevel speedyPassLevel)
        {
            SpeedyPassLevel = speedyPassLevel;
            
            Items = new ObservableCollection<SpeedyPassSelection>();

            LoadTicketsCommand = new Command(ExecuteLoadTickets);
            ToggleSelectedCommand = new Command(ExecuteToggleSelected);
            PurchaseCommand = new Command(ExecutePurchase);
        }

        /// <summary>
        /// Wraps one eTicket with a selection flag for the list and raises PropertyChanged itself,
        /// so a row's bound selection state updates when IsSelected changes.
        /// </summary>
        public class SpeedyPassSelection : INotifyPropertyChanged
        {
            public ValidETicket ETicket { get; set; }

            bool _isSelected = false;
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    SetProperty(ref _isSelected, value);
                }
            }

            public ImageSource Photo
            {
                get
                {
                    // A missing or empty image gives a null source instead of a stream over no
                    // bytes.
                    if(ETicket.Image == null || ETicket.Image.Length == 0)
                    {
                        return null;
                    }

                    // Each call of the factory gets a fresh stream, read from the start.
                    return ImageSource.FromStream(() => new MemoryStream(ETicket.Image));
                }
            }

            protected bool SetProperty<T>(ref T backingStore, T value,
                [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "",
                Action onChanged = null)
            {
                // An equal value leaves the field as it is, runs no callback, raises no event and
                // returns false.
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;
                onChanged?.Invoke();
                OnPropertyChanged(propertyName);
                return true;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                // Copying the delegate first means a handler removed on another thread between the
                // check and the call cannot cause a null invocation.
                var changed = PropertyChanged;
                if (changed == null)
                    return;

                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        void ExecuteLoadTickets()
        {
            RunApiCommand(async () =>
            {
                List<ValidETicket> response = await BrisaZo.Communications.ServiceClient.Shared.GetValidETickets();
                Items.Clear();
                // Each new row starts unselected, so earlier choices are dropped on reload.
                response.ForEach(x => Items.Add(new SpeedyPassSelection { ETicket = x }));
                // ShowNoTickets is a plain auto-property, so its change is raised by hand after it
                // is set.
                ShowNoTickets = Items.Count == 0;
                OnPropertyChanged(nameof(ShowNoTickets));
            });
        }

        void ExecuteToggleSelected(object p)
        {
            SpeedyPassSelection item = (SpeedyPassSelection)p;
            // Flipping the row raises its own IsSelected change; the view model then raises
            // CanPurchase so the purchase button can re-evaluate.
            item.IsSelected = !item.IsSelected;
            OnPropertyChanged(nameof(CanPurchase));
        }

        ~SelectTicketsViewModel()
        {
            ClearPurchaseEvents();
        }

        /// <summary>
        /// Detaches all three handlers; called when the payment fails or completes, when the
        /// purchase request throws, and from the finalizer, so a later purchase does not attach
        /// them a second time.
        /// </summary>
        void ClearPurchaseEvents()
        {
            PurchasePage.OnPurchaseComplete -= PurchasePage_OnPurchaseComplete;
            PurchasePage.OnPurchaseFailed -= PurchasePage_OnPurchaseFailed;

            App.Current.OnNewIntent -= Current_OnNewIntent;
        }

        /// <summary>
        /// The lock and flag stop a second tap from starting another purchase while one is in
        /// progress; the flag is cleared on failure, when the payment page reports failure, or
        /// when the app is reopened through its link.
        /// </summary>
        void ExecutePurchase()
        {
            lock (this)
            {
                if (_isPurchasing == true)
                {
                    return;
                }

                _isPurchasing = true;
            }

            RunApiCommand(async () =>
            {
                try
                {
                    List<string> barcodes = Items.Where(x => x.IsSelected).Select(x => x.ETicket.Barcode).ToList();
                    PaymentResponse response = await BrisaZo.Communications.ServiceClient.Shared.PurchaseSpeedyPasses(SpeedyPassLevel, barcodes);

                    // Android hands payment to the external browser and learns the result from the
                    // app link, while other platforms use the in-app PurchasePage and its events.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // Attached before the browser opens so that the returning link is not
                        // missed.
                        App.Current.OnNewIntent += Current_OnNewIntent;
                        await Browser.OpenAsync(response.PaymentUrl);
                    }
                    else
                    {
                        // PurchasePage receives the URL through this static property, which is set
                        // before navigation.
                        PurchasePage.PurchaseUrl = response.PaymentUrl;

                        PurchasePage.OnPurchaseComplete += PurchasePage_OnPurchaseComplete;
                        PurchasePage.OnPurchaseFailed += PurchasePage_OnPurchaseFailed;

                        await Shell.Current.GoToAsync(nameof(PurchasePage));
                    }
                }
                catch
                {
                    // Reset the flag and the handlers so the visitor can retry, then rethrow so
                    // RunApiCommand handles the error.
                    lock (this)
                    {
                        _isPurchasing = false;
                    }

                    ClearPurchaseEvents();
                    throw;
                }
            });
        }

        void Current_OnNewIntent(string url)
        {
            // Links with any other scheme are ignored and leave the purchase flag set.
            if (url.StartsWith("bpbapp://"))
            {
                lock (this)
                {
                    _isPurchasing = false;
                }

                string[] tokens = url.Split(new char[] { '?' });
                // A path ending in neither "/success" nor "/failure" only clears the flag and
                // leaves the handlers attached.
                if (tokens[0].EndsWith("/success"))
                {
                    NameValueCollection values = HttpUtility.ParseQueryString(tokens[1]);

                    // spId stays 0 when the query has no spId key.
                    long spId = 0;
                    if (values["spId"] != null)
                    {
                        spId = Int64.Parse(values["spId"]);
                    }

                    PurchasePage_OnPurchaseComplete(values["type"], values["next"], spId);
                }
                else if (tokens[0].EndsWith("/failure"))
                {
                    PurchasePage_OnPurchaseFailed();
                }
            }
        }

        void PurchasePage_OnPurchaseFailed()
        {
            lock (this)
            {
                _isPurchasing = false;
            }

            ClearPurchaseEvents();
        }

        async void PurchasePage_OnPurchaseComplete(string type, string next, long spId)
        {
            ClearPurchaseEvents();

            // The absolute route returns to the dashboard; the alert is shown after navigation and
            // is not awaited.
            await Shell.Current.GoToAsync("//DashboardPage");
            App.Current.MainPage.DisplayAlert("Purchase complete",
                                              "Your Speedy Pass purchase is being processed and will appear in your account shortly.\n\n" + 
                                              "Please allow a few minutes during busy periods.",
                                              "Ok");
        }
    }
}
