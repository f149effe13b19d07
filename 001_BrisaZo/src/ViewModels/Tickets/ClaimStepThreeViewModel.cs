/*
 * Shows the tickets the user chose to claim in step two and opens TicketSetupPage for each one to
 * enter a name and photo. ExecuteLoadTicketDetails fetches the booking's items and keeps at most
 * TicketsToClaim of them. On the first load it remembers their pass numbers, so later reloads
 * still show those tickets after they become claimed. ExecuteNext continues only once every shown
 * ticket is claimed. It then goes to the speedy pass step if the booking has any passes, or to the
 * dashboard otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Resources;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Tickets
{
    public class ClaimStepThreeViewModel : BaseViewModel
    {
        private TicketClaimContext Context { get; set; }

        public ObservableCollection<TicketDisplay> TicketClaims { get; set; }
        public ICommand DisplayTicketSetupCommand { get; set; }
        public ICommand LoadTicketDetailsCommand { get; set; }
        public ICommand NextCommand { get; set; }

        /// <summary>
        /// Stays null until the first load. After that it pins the set of displayed tickets by pass
        /// number.
        /// </summary>
        private List<string> PassNumbers;

        public ClaimStepThreeViewModel(TicketClaimContext context)
        {
            Context = context;

            TicketClaims = new ObservableCollection<TicketDisplay>();
            DisplayTicketSetupCommand = new Command(ExecuteDisplayTicketSetup);
            LoadTicketDetailsCommand = new Command(ExecuteLoadTicketDetails);
            NextCommand = new Command(ExecuteNext);
        }

        private async void ExecuteDisplayTicketSetup(object p)
        {
            var ticket = p as TicketDisplay;

            // The page context is set before the lock check, so a locked ticket still replaces it
            // even though navigation is skipped.
            Views.Tickets.TicketSetupPage.Context = ticket.TicketClaim;

            if (ticket.TicketClaim.IsLocked)
            {
                ShowWarning("This eTicket has already been claimed");
                return;
            }

            await Shell.Current.GoToAsync(nameof(Views.Tickets.TicketSetupPage));
        }

        private void ExecuteLoadTicketDetails()
        {
            RunApiCommand(async () => 
            {
                var response = await ServiceClient.Shared.GetETicketItemsForBooking(Context.Reference);

                // Keeps unclaimed items plus any item whose pass number was shown before. On the
                // first load PassNumbers is null, so only unclaimed items pass.
                var availableClaims = response.Items.Where(x => x.IsClaimed == false || (PassNumbers?.Contains(x.PassNumber) ?? false)).ToList();

                TicketClaims.Clear();

                var isNew = PassNumbers == null;
                if (isNew)
                    PassNumbers = new List<string>();

                // Example: 3 tickets to claim with only 2 available gives 2 rows; with 5
                // available, the first 3 in server order are shown.
                var maxClaims = Math.Min(this.Context.TicketsToClaim, availableClaims.Count);

                for (int i = 0; i < maxClaims; i++)
                {
                    TicketClaim thisClaim = availableClaims[i];

                    TicketClaims.Add(new TicketDisplay
                    {
                        Placeholder = GetTicketPlaceholder(thisClaim, i + 1),
                        TicketClaim = thisClaim,
                        IsClaimed = thisClaim.IsClaimed
                    });

                    // Only the first load records pass numbers, so later reloads never widen the
                    // pinned set.
                    if (isNew)
                    {
                        PassNumbers.Add(thisClaim.PassNumber);
                    }
                }

            }, "Loading");
        }

        private string GetTicketPlaceholder(TicketClaim ticketClaim, int index)
        {
            var firstName = ticketClaim.FirstName;
            var lastName = ticketClaim.LastName;

            if (string.IsNullOrEmpty(firstName) && string.IsNullOrEmpty(lastName))
            {
                // The index is one-based, so an unnamed first row reads Person 1.
                return $"Person {index}";
            }

            return $"{ticketClaim.FirstName} {ticketClaim.LastName}".Trim();
        }

        private void ExecuteNext()
        {
            var hasUnclaimed = TicketClaims.Any(x => x.IsClaimed == false);

            if (hasUnclaimed)
            {
                ShowWarning("Please claim all selected tickets to continue.");
                return;
            }

            RunApiCommand(async () =>
            {
                var speedyPasses = await ServiceClient.Shared.GetSpeedyPasses(Context.Reference);

                // The null-conditional count treats a missing list as no passes, which leads to
                // the dashboard. Any pass counts here, attached or not.
                if (speedyPasses.SpeedyPasses?.Count() > 0)
                {
                    Views.Tickets.ClaimStepFourPage.Context = this.Context;
                    await Shell.Current.GoToAsync(nameof(Views.Tickets.ClaimStepFourPage));
                }
                else
                {
                    ShowSuccess("Thank you for claiming your eTickets!");
                    await Shell.Current.GoToAsync("//DashboardPage");
                }
            }, "Loading");
        }

        public class TicketDisplay
        {
            public TicketClaim TicketClaim { get; set; }
            public string Placeholder { get; set; }
            public bool IsClaimed { get; set; }
        }
    }
}
