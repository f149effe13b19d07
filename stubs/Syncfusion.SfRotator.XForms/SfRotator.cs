// Stand-in for the Syncfusion SfRotator control (package not served here): a plain Xamarin.Forms view.
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.SfRotator.XForms
{
    /// <summary>
    /// Shows one view per item of ItemsSource, made from ItemTemplate with the item as BindingContext,
    /// in a StackLayout (its Content); follows collection changes.
    /// </summary>
    public class SfRotator : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfRotator),
                propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(((SfRotator)b).items, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfRotator),
                propertyChanged: (b, o, n) => BindableLayout.SetItemTemplate(((SfRotator)b).items, (DataTemplate)n));

        public static readonly BindableProperty SelectedDotColorProperty =
            BindableProperty.Create(nameof(SelectedDotColor), typeof(Color), typeof(SfRotator), Color.Default);

        public static readonly BindableProperty UnselectedDotColorProperty =
            BindableProperty.Create(nameof(UnselectedDotColor), typeof(Color), typeof(SfRotator), Color.Default);

        public static readonly BindableProperty DotsBorderColorProperty =
            BindableProperty.Create(nameof(DotsBorderColor), typeof(Color), typeof(SfRotator), Color.Default);

        readonly StackLayout items = new StackLayout();

        public SfRotator()
        {
            Content = items;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public Color SelectedDotColor
        {
            get { return (Color)GetValue(SelectedDotColorProperty); }
            set { SetValue(SelectedDotColorProperty, value); }
        }

        public Color UnselectedDotColor
        {
            get { return (Color)GetValue(UnselectedDotColorProperty); }
            set { SetValue(UnselectedDotColorProperty, value); }
        }

        public Color DotsBorderColor
        {
            get { return (Color)GetValue(DotsBorderColorProperty); }
            set { SetValue(DotsBorderColorProperty, value); }
        }
    }
}
