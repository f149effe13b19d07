// Stand-in for the Xamarin.CommunityToolkit ObservableRangeCollection (package not served here): an ObservableCollection with AddRange.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
        {
            CheckReentrancy();
            var start = Count;
            var added = new List<T>(collection);
            foreach (var item in added)
            {
                Items.Add(item);
            }

            if (added.Count == 0)
            {
                return;
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // Any mode but Add raises Reset here; the toolkit's AddRange throws ArgumentException
            // for modes other than Add and Reset.
            OnCollectionChanged(notificationMode == NotifyCollectionChangedAction.Add
                ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, start)
                : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
