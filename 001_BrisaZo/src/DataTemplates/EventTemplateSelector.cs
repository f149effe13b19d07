/*
 * Picks one of two templates for each event in a CollectionView, alternating by its position in
 * the item source.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BrisaZo.DataTemplates
{
    public class EventTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EvenTemplate { get; set; }
        public DataTemplate UnevenTemplate { get; set; }

        public EventTemplateSelector() { }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var items = container as CollectionView;
            // The container must be a CollectionView whose ItemsSource is an ObservableCollection
            // of Event, or the cast fails. A repeated event takes its first index.
            var index = ((ObservableCollection<Models.Event>)items.ItemsSource).IndexOf(item as Models.Event);

            // Index 0 gives EvenTemplate and index 1 gives UnevenTemplate. An item not found gives
            // -1, and -1 % 2 is -1, so it gets UnevenTemplate.
            if ((index % 2) != 0)
                return UnevenTemplate;

            return EvenTemplate;
        }
    }
}
