/*
 * Lets the user attach or detach spare speedy passes on each already-claimed ticket in a booking.
 * ExecuteLoadSpeedyPasses pulls the booking's passes and ticket items from ServiceClient. It keeps
 * the unattached passes as a private pool and builds one display row per claimed ticket. Tapping a
 * row runs ExecuteToggleSpeedyPass, which either detaches that row's pass or attaches one from the
 * pool. Every attach or detach ends by reloading, so the pool and the row flags match the server
 * again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using Xamarin.Forms;
using BrisaZo.Views.Wallet;

namespace BrisaZo.ViewModels.Tickets
{
    public class ClaimStepFourViewModel : BaseViewModel
    {
        /// <summary>
        /// Only Reference is read from the context; it keys both server calls.
        /// </summary>
        private TicketClaimContext Context { get; set; }
        public int NumberOfSpeedyPasses { get; set; }

        public ObservableCollection<SpeedyPassDisplay> SpeedyPasses { get; set; }
        public ICommand LoadSpeedyPassesCommand { get; set; }
        public ICommand ToggleSpeedyPassCommand { get; set; }
        public ICommand NextCommand { get; set; }
        /// <summary>
        /// Pool of passes not yet attached to any ticket. It is refilled on each load, and
        /// ExecuteToggleSpeedyPass picks attach candidates from it.
        /// </summary>
        private List<Models.SpeedyPass> AvailableSpeedyPasses;

        public ClaimStepFourViewModel(TicketClaimContext context)
        {
            this.Context = context;

            AvailableSpeedyPasses = new List<Models.SpeedyPass>();

            SpeedyPasses = new ObservableCollection<SpeedyPassDisplay>();
            LoadSpeedyPassesCommand = new Command(ExecuteLoadSpeedyPasses);
            ToggleSpeedyPassCommand = new Command(ExecuteToggleSpeedyPass);
            NextCommand = new Command(ExecuteNext);
        }

        private void ExecuteLoadSpeedyPasses()
        {
            RunApiCommand(async () =>
            {
                // The two requests are awaited one after the other: the pool comes from the first
                // and the rows from the second.
                var speedyPasses = await ServiceClient.Shared.GetSpeedyPasses(Context.Reference);
                var response = await ServiceClient.Shared.GetETicketItemsForBooking(Context.Reference);

                var ticketClaims = response.Items.Where(x => x.IsClaimed).ToList();
                var availableSpeedyPasses = speedyPasses.SpeedyPasses.Where(x => x.IsAttached == false).ToList();

                AvailableSpeedyPasses.Clear();
                AvailableSpeedyPasses.AddRange(availableSpeedyPasses);
                // A plain auto-property, so the view only sees the new count through the explicit
                // notification below.
                NumberOfSpeedyPasses = availableSpeedyPasses.Count;
                OnPropertyChanged(nameof(NumberOfSpeedyPasses));

                SpeedyPasses.Clear();
                // Rows exist only for claimed tickets; unclaimed items get no row and cannot take
                // a pass here.
                foreach (var ticket in ticketClaims)
                {
                    SpeedyPasses.Add(new SpeedyPassDisplay
                    {
                        TicketName = $"{ticket.FirstName} {ticket.LastName}",
                        TicketClaim = ticket,
                        HasSpeedyPass = ticket.IsSpeedyPassAttached
                    });
                }
            }, "Loading");
        }

        private async void ExecuteToggleSpeedyPass(object p)
        {
            var display = p as SpeedyPassDisplay;

            if (display.HasSpeedyPass)
            {
                DetachSpeedyPassFromTicketClaim(display.TicketClaim.Barcode);
            }
            else
            {
                if (AvailableSpeedyPasses.Count() == 0)
                {
                    return;
                }

                // Distinct descriptions decide whether to ask. A pool described as Day, Day, Week
                // gives two types and shows the sheet, while Day, Day gives one type and attaches
                // the first pass straight away.
                var passTypes = AvailableSpeedyPasses.Select(x => x.Description).Distinct();

                if (passTypes.Count() == 1)
                {
                    AttachSpeedyPassToTicketClaim(display.TicketClaim, AvailableSpeedyPasses.First());
                }
                else
                {
                    var selectedType = await Shell.Current.DisplayActionSheet("Attach Speedy Pass", "Cancel", null, passTypes.ToArray());

                    // Cancel, or dismissing the sheet (null), attaches nothing.
                    if (selectedType == "Cancel" || selectedType == null)
                    {
                        return;
                    }

                    // Passes of one description are treated alike, so the first one in pool order
                    // is taken.
                    var selectedPass = AvailableSpeedyPasses.Where(x => x.Description == selectedType).First();

                    AttachSpeedyPassToTicketClaim(display.TicketClaim, selectedPass);
                }
            }
        }

        private void AttachSpeedyPassToTicketClaim(TicketClaim ticketClaim, Models.SpeedyPass speedyPass)
        {
            RunApiCommand(async () =>
            {
                await ServiceClient.Shared.AttachSpeedPass(ticketClaim, speedyPass);
                // Reloading rebuilds the rows and the pool from the server, so the row's
                // HasSpeedyPass is never flipped locally.
                LoadSpeedyPassesCommand.Execute(null);
            }, "Attaching");
        }

        private void DetachSpeedyPassFromTicketClaim(string barcode)
        {
            RunApiCommand(async () =>
            {
                await ServiceClient.Shared.DetachSpeedyPass(barcode);
                LoadSpeedyPassesCommand.Execute(null);
            }, "Detaching");
        }

        private void ExecuteNext()
        {
            // The leading slashes make an absolute Shell route, which goes to the dashboard
            // instead of pushing onto the claim pages.
            _ = Shell.Current.GoToAsync("//DashboardPage");
        }

        /// <summary>
        /// One row per claimed ticket. HasSpeedyPass decides whether a tap detaches or attaches.
        /// </summary>
        public class SpeedyPassDisplay
        {
            public TicketClaim TicketClaim { get; set; }
            public string TicketName { get; set; }
            public bool HasSpeedyPass { get; set; }
        }

    }
}
