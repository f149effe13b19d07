// Stand-in for the Syncfusion SfPopupLayout control (package not served here): a plain Xamarin.Forms view.
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    /// <summary>
    /// A Grid holding Content and, above it, the PopupView, which is visible and shows its content while IsOpen.
    /// </summary>
    public class SfPopupLayout : Grid
    {
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false,
                propertyChanged: (b, o, n) => ((SfPopupLayout)b).UpdatePopup());

        public static readonly BindableProperty PopupViewProperty =
            BindableProperty.Create(nameof(PopupView), typeof(PopupView), typeof(SfPopupLayout),
                propertyChanged: (b, o, n) => ((SfPopupLayout)b).Replace((View)o, (View)n, int.MaxValue));

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfPopupLayout),
                propertyChanged: (b, o, n) => ((SfPopupLayout)b).Replace((View)o, (View)n, 0));

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public PopupView PopupView
        {
            get { return (PopupView)GetValue(PopupViewProperty); }
            set { SetValue(PopupViewProperty, value); }
        }

        public View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        void Replace(View oldView, View newView, int index)
        {
            if (oldView != null)
                Children.Remove(oldView);
            if (newView != null)
                Children.Insert(System.Math.Min(index, Children.Count), newView);
            UpdatePopup();
        }

        void UpdatePopup()
        {
            PopupView?.Show(IsOpen);
        }
    }
}
