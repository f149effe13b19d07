/*
 * Takes a booking reference and the booker's first name and asks the server to claim eTickets for
 * that booking. When some tickets are still uncollected, it moves on to step two with the counts
 * stored in a TicketClaimContext.
 */
using System;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using BrisaZo.Views.Tickets;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Tickets
{
    public class ClaimStepOneViewModel : BaseViewModel
    {
        public string Reference { get; set; }
        public string FirstName { get; set; }
        public ICommand RegisterCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public ClaimStepOneViewModel()
        {
            RegisterCommand = new Command(ExecuteRegister);
            CancelCommand = new Command(ExecuteCancel);
        }

        private void ExecuteRegister()
        {
            // Reference is only rejected when null or empty, while FirstName below is also
            // rejected when it is only whitespace.
            if (string.IsNullOrEmpty(Reference))
            {
                ShowWarning("Please enter a valid reference");
                return;
            }

            if (string.IsNullOrWhiteSpace(FirstName))
            {
                ShowWarning("Please enter the first name of the booker");
                return;
            }

            RunApiCommand(async () =>
            {
                var response = await ServiceClient.Shared.ClaimETicket(Reference, FirstName);

                // The context reaches the next page through a static property. It is set before
                // the zero check, so it is stored even when navigation does not happen.
                ClaimStepTwoPage.Context = new TicketClaimContext
                {
                    FirstName = this.FirstName,
                    Reference = this.Reference,
                    TotalTickets = response.TotalTickets,
                    UnclaimedTickets = response.UncollectedTickets,
                    ClaimedTickets = response.CollectedTickets
                };

                // With every ticket already collected, step two would have nothing to offer, so
                // the flow stops here.
                if (response.UncollectedTickets == 0)
                {
                    ShowWarning("All tickets have already been claimed");
                    return;
                }

                await Shell.Current.GoToAsync(nameof(ClaimStepTwoPage));
            }, "Loading");
        }

        private void ExecuteCancel()
        {
            _ = Shell.Current.GoToAsync("..");
        }

    }
}
