// Stand-in for the Syncfusion SfComboBox control (package not served here): a plain Xamarin.Forms view.
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    /// <summary>
    /// A Label showing the selection (or Watermark) above one Label per item of DataSource, made from a template
    /// with the item as BindingContext and showing its DisplayMemberPath; tapping an item selects it.
    /// SelectedItem binds two-way by default.
    /// </summary>
    public class SfComboBox : ContentView
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox),
                propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(((SfComboBox)b).items, (IEnumerable)n));

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox),
                propertyChanged: (b, o, n) => ((SfComboBox)b).UpdateTemplate());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).Update());

        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfComboBox),
                propertyChanged: (b, o, n) => ((SfComboBox)b).Update());

        public static readonly BindableProperty IsEditableModeProperty =
            BindableProperty.Create(nameof(IsEditableMode), typeof(bool), typeof(SfComboBox), false);

        readonly Label selection = new Label();
        readonly StackLayout items = new StackLayout();

        public SfComboBox()
        {
            Content = new StackLayout { Children = { selection, items } };
            UpdateTemplate();
        }

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public bool IsEditableMode
        {
            get { return (bool)GetValue(IsEditableModeProperty); }
            set { SetValue(IsEditableModeProperty, value); }
        }

        string Path => string.IsNullOrEmpty(DisplayMemberPath) ? "." : DisplayMemberPath;

        void UpdateTemplate()
        {
            var path = Path;
            BindableLayout.SetItemTemplate(items, new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, path);
                label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedItem = label.BindingContext) });
                return label;
            }));
            Update();
        }

        void Update()
        {
            selection.RemoveBinding(Label.TextProperty);
            if (SelectedItem == null)
            {
                selection.Text = Watermark;
                return;
            }
            selection.BindingContext = SelectedItem;
            selection.SetBinding(Label.TextProperty, Path);
        }
    }
}
