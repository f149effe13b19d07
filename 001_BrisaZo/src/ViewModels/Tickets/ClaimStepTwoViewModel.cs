/*
 * Lets the user pick how many of a booking's unclaimed tickets to claim now. It stores that number
 * in the shared TicketClaimContext and moves on to step three.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BrisaZo.Models;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Tickets
{
    public class ClaimStepTwoViewModel : BaseViewModel
    {
        public string Heading { get; set; }
        public TicketClaimContext Context { get; set; }
        public int TicketsToClaim { get; set; }
        public List<int> ClaimOptions { get; set; }
        public ICommand RegisterCommand { get; set; }

        public ClaimStepTwoViewModel(TicketClaimContext context)
        {
            Context = context;
            Heading = $"This order has {context.TotalTickets} eTickets in total, {context.ClaimedTickets} of which have already been claimed.";

            RegisterCommand = new Command(ExecuteRegister);

            // Options run from 1 up to UnclaimedTickets. For example, 3 unclaimed gives 1, 2, 3
            // with a default of 3, that is all of them; with none unclaimed the list is empty and
            // the default is 0.
            ClaimOptions = new List<int>();

            for (int i = 0; i < context.UnclaimedTickets; i++)
            {
                ClaimOptions.Add(i + 1);
            }
            TicketsToClaim = ClaimOptions.Count;
        }

        private async void ExecuteRegister()
        {
            // This catches the zero default left when there were no unclaimed tickets.
            if (TicketsToClaim <= 0)
            {
                ShowWarning("Please enter the number of tickets to claim");
                return;
            }

            Context.TicketsToClaim = TicketsToClaim;
            Views.Tickets.ClaimStepThreePage.Context = Context;

            await Shell.Current.GoToAsync(nameof(Views.Tickets.ClaimStepThreePage));
        }
    }
}
