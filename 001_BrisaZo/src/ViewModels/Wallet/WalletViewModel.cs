/*
 * Drives the wallet screen: it lists the user's claimed eTickets and groups and opens the claim,
 * group creation and group detail pages. ExecuteLoadActiveOrder fetches everything from
 * ServiceClient and replaces both collections on the main thread. The same reload runs when
 * NotificationClient sends a group_created or ticket_created message. Most bool properties are
 * computed from the collection counts, so the view only sees their new values when the load raises
 * change notifications for them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Communications.Responses;
using BrisaZo.Models;
using BrisaZo.Notifications;
using BrisaZo.Views.Wallet;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrisaZo.ViewModels.Wallet
{
    public class WalletViewModel : BaseViewModel
    {
        public ICommand ClaimCommand { get; set; }
        public ICommand CreateGroupCommand { get; set; }
        public ICommand LoadActiveOrderCommand { get; set; }
        public ICommand SelectGroupCommand { get; set; }

        public ObservableCollection<TicketClaim> Tickets { get; set; }
        public ObservableCollection<Group> Groups { get; set; }
        public bool CanCreateGroup { get; set; }
        /// <summary>
        /// NoGroups, HasGroups, HasTickets, HasNoTickets and ShowGroupsTip are derived values and
        /// raise no notifications on their own.
        /// </summary>
        public bool NoGroups => Groups.Count == 0;
        public bool HasGroups => Groups.Count > 0;
        public bool CanClaimTickets { get; set; }

        public bool HasTickets => Tickets.Count > 0;
        public bool HasNoTickets => Tickets.Count == 0;
        /// <summary>
        /// Example: with no groups and CanCreateGroup true the tip shows; once one group exists it
        /// hides.
        /// </summary>
        public bool ShowGroupsTip => NoGroups && CanCreateGroup;

        public WalletViewModel()
        {
            Groups = new ObservableCollection<Group>();
            Tickets = new ObservableCollection<TicketClaim>();
            ClaimCommand = new Command(ExecuteClaim);
            CreateGroupCommand = new Command(ExecuteCreateGroup);
            LoadActiveOrderCommand = new Command(ExecuteLoadActiveOrder);
            SelectGroupCommand = new Command(ExecuteSelectGroup);

            // Both messages rerun the full load instead of applying the change locally.
            MessagingCenter.Instance.Subscribe<NotificationClient>(this, "group_created", s => LoadActiveOrderCommand.Execute(null));
            MessagingCenter.Instance.Subscribe<NotificationClient>(this, "ticket_created", s => LoadActiveOrderCommand.Execute(null));
        }

        /// <summary>
        /// Removes both message subscriptions. This runs only when the garbage collector finalizes
        /// the instance.
        /// </summary>
        ~WalletViewModel()
        {
            MessagingCenter.Instance.Unsubscribe<NotificationClient>(this, "group_created");
            MessagingCenter.Instance.Unsubscribe<NotificationClient>(this, "ticket_created");
        }

        private void ExecuteClaim()
        {
            _ = Shell.Current.GoToAsync(nameof(Views.Tickets.ClaimStepOnePage));
        }

        private void ExecuteCreateGroup()
        {
            _ = Shell.Current.GoToAsync(nameof(CreateGroupPage));
        }

        private void ExecuteLoadActiveOrder()
        {
            RunApiCommand(async () =>
            {
                // The flags are set and announced before the request, so the view reflects them
                // while loading.
                CanClaimTickets = true;
                CanCreateGroup = false;

                CanClaimTickets = true;

                OnPropertyChanged(nameof(HasTickets));
                OnPropertyChanged(nameof(HasNoTickets));
                OnPropertyChanged(nameof(CanClaimTickets));
                OnPropertyChanged(nameof(CanCreateGroup));
                OnPropertyChanged(nameof(ShowGroupsTip));

                var getRequest = await ServiceClient.Shared.GetETickets();

                // A null response leaves groups and tickets as they were.
                if (getRequest != null)
                {
                    // The response is copied into local lists off the UI thread, and only these
                    // copies are read inside the main-thread callback.
                    var responseGroups = new List<Group>();
                    var responseItems = new List<TicketClaim>();

                    responseGroups.AddRange(getRequest.Groups);
                    responseItems.AddRange(getRequest.Items);

                    CanCreateGroup = getRequest.CanCreateGroup;

                    // ObservableCollection changes notify bound views, so the clears and adds are
                    // posted to the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Tickets.Clear();

                        Groups.Clear();
                        responseGroups.ForEach(x => Groups.Add(x));

                        CanCreateGroup = CanCreateGroup;
                        CanClaimTickets = true;

                        Tickets.Clear();
                        // Only claimed items go into Tickets; unclaimed ones stay out of the
                        // wallet.
                        responseItems.Where(x => x.IsClaimed).ForEach(x => Tickets.Add(x));

                        OnPropertyChanged(nameof(HasTickets));
                        OnPropertyChanged(nameof(HasNoTickets));
                        OnPropertyChanged(nameof(CanCreateGroup));
                        OnPropertyChanged(nameof(NoGroups));
                        OnPropertyChanged(nameof(HasGroups));
                        OnPropertyChanged(nameof(CanClaimTickets));
                        OnPropertyChanged(nameof(ShowGroupsTip));
                    });
                }
            }, "Loading");
        }

        private void ExecuteSelectGroup(object p)
        {
            // The selected group reaches the page through a static property, set before
            // navigating.
            GroupViewPage.Group = (Group)p;
            _ = Shell.Current.GoToAsync(nameof(GroupViewPage));
        }
    }
}
