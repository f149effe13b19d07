/*
 * Lets the user form a group from the account's tickets. LoadDataCommand fetches the group
 * options, stores the ticket claims and the leader list on the main thread, and clears the leader.
 * Each change of leader rebuilds GroupMembers from the claims, leaving out the leader's barcode,
 * so earlier ticks are lost. CreateGroupCommand checks the name, then the leader, then the ticks,
 * and only then sends the trimmed name, the leader's claim and the ticked claims before navigating
 * back one level.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BrisaZo.Communications;
using BrisaZo.Models;
using Xamarin.Forms;

namespace BrisaZo.ViewModels.Wallet
{
    /// <summary>
    /// Builds a group from the account's tickets: a name of at least 3 characters, a leader from
    /// the combo box and the ticked members.
    /// </summary>
    public class CreateGroupViewModel : BaseViewModel
    {
        /// <summary>
        /// Every claim from the last load. It backs both the member list and the leader lookup. It
        /// starts empty, so a leader set before loading offers no members.
        /// </summary>
        private List<TicketClaim> _items = new List<TicketClaim>();

        public ICommand LoadDataCommand { get; set; }
        public ICommand ToggleGroupMemberCommand { get; set; }
        public ICommand CreateGroupCommand { get; set; }

        public List<GroupLeader> GroupLeaders { get; set; }
        public ObservableCollection<GroupMemberSelection> GroupMembers { get; set; }

        private string _groupName;
        public string GroupName
        {
            get => _groupName;
            set
            {
                _groupName = value;
                OnPropertyChanged(nameof(GroupName));
                OnPropertyChanged(nameof(HasName));
                OnPropertyChanged(nameof(CanCreateGroup));
            }
        }

        /// <summary>
        /// Counts characters after trimming: "  ab " gives 2 and fails, "abc" passes, and null
        /// counts as 0.
        /// </summary>
        public bool HasName => (GroupName?.Trim().Length ?? 0) >= 3;

        private GroupLeader _groupLeader;
        public GroupLeader GroupLeader
        {
            get => _groupLeader;
            set
            {
                _groupLeader = value;
                // The leader is not offered again as a member.
                GroupMembers.Clear();
                // With a null leader this keeps every claim whose barcode is not null. New
                // GroupMemberSelection objects start unticked.
                _items.Where(x => x.Barcode != value?.Barcode).ToList().ForEach(x => GroupMembers.Add(new GroupMemberSelection { TicketClaim = x }));
                OnPropertyChanged(nameof(GroupLeader));
                OnPropertyChanged(nameof(HasSelectedLeader));
                OnPropertyChanged(nameof(CanCreateGroup));
            }
        }

        public bool HasSelectedLeader => GroupLeader != null;

        /// <summary>
        /// Needs at least one ticked member besides the name and the leader.
        /// </summary>
        public bool CanCreateGroup => HasName && HasSelectedLeader && GroupMembers.Any(x => x.IsSelected);

        public CreateGroupViewModel()
        {
            GroupLeaders = new List<GroupLeader>();
            GroupMembers = new ObservableCollection<GroupMemberSelection>();
            LoadDataCommand = new Command(ExecuteLoadData);
            ToggleGroupMemberCommand = new Command(ExecuteToggleGroupMember);
            CreateGroupCommand = new Command(ExecuteCreateGroup);
        }

        private void ExecuteLoadData()
        {
            RunApiCommand(async () =>
            {
                var options = await ServiceClient.Shared.GetGroupOptions();
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Assigned before GroupLeader is reset, so the rebuild in its setter uses the
                    // new claims rather than the old ones.
                    _items = options.Items;
                    GroupLeaders = options.GroupLeaders;
                    OnPropertyChanged(nameof(GroupLeaders));
                    // Goes through the setter on purpose, so GroupMembers is refilled and
                    // CanCreateGroup is raised.
                    GroupLeader = null;
                });
            }, "Loading");
        }

        private void ExecuteToggleGroupMember(object p)
        {
            var member = (GroupMemberSelection)p;
            // The entry raises only its own IsSelected, so the page-level CanCreateGroup has to be
            // raised here.
            member.IsSelected = !member.IsSelected;
            OnPropertyChanged(nameof(CanCreateGroup));
        }

        private void ExecuteCreateGroup()
        {
            if (!HasName)
            {
                ShowWarning("Please give the group a name of at least 3 characters");
                return;
            }

            if (!HasSelectedLeader)
            {
                ShowWarning("Please pick the group leader");
                return;
            }

            // Name and leader have already passed at this point, so this fails only when nothing
            // is ticked.
            if (!CanCreateGroup)
            {
                ShowWarning("Please pick who else should be in the group");
                return;
            }

            // Taken before the async call, so ticks changed while the request runs do not change
            // what is sent.
            var members = GroupMembers.Where(x => x.IsSelected).Select(x => x.TicketClaim).ToList();

            RunApiCommand(async () =>
            {
                // The leader's ticket (its barcode and date) is the one of the same barcode.
                var leader = _items.First(x => x.Barcode == GroupLeader.Barcode);
                // Trimmed, as HasName measured it, so the name sent has the length that was
                // checked.
                await ServiceClient.Shared.CreateGroup(GroupName.Trim(), leader, members);
                // The wallet reloads when the server announces group_created.
                await Shell.Current.GoToAsync("..");
            }, "Creating");
        }

        /// <summary>
        /// Pairs one claim with its tick state for the list. FullName reads through TicketClaim, so
        /// TicketClaim must be set first.
        /// </summary>
        public class GroupMemberSelection : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public TicketClaim TicketClaim { get; set; }
            public string FullName => TicketClaim.FullName;

            private bool _isSelected;
            public bool IsSelected
            {
                get => _isSelected;
                set
                {
                    _isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                }
            }
        }
    }
}
