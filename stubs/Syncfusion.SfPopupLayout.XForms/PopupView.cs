// Stand-in for the Syncfusion PopupView (package not served here): a plain Xamarin.Forms view.
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AppearanceMode
    {
        OneButton
    }

    /// <summary>
    /// The popup of an SfPopupLayout. While shown, its Content is a StackLayout of a header Label (HeaderTitle),
    /// the view made from ContentTemplate, and an accept Button (AcceptButtonText) running AcceptCommand.
    /// </summary>
    public class PopupView : ContentView
    {
        public static readonly BindableProperty AppearanceModeProperty =
            BindableProperty.Create(nameof(AppearanceMode), typeof(AppearanceMode), typeof(PopupView), AppearanceMode.OneButton);

        public static readonly BindableProperty HeaderTitleProperty =
            BindableProperty.Create(nameof(HeaderTitle), typeof(string), typeof(PopupView));

        public static readonly BindableProperty AcceptCommandProperty =
            BindableProperty.Create(nameof(AcceptCommand), typeof(ICommand), typeof(PopupView));

        public static readonly BindableProperty AcceptButtonTextProperty =
            BindableProperty.Create(nameof(AcceptButtonText), typeof(string), typeof(PopupView));

        public static readonly BindableProperty IsFullScreenProperty =
            BindableProperty.Create(nameof(IsFullScreen), typeof(bool), typeof(PopupView), false);

        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(PopupView));

        public PopupView()
        {
            IsVisible = false;
        }

        public AppearanceMode AppearanceMode
        {
            get { return (AppearanceMode)GetValue(AppearanceModeProperty); }
            set { SetValue(AppearanceModeProperty, value); }
        }

        public string HeaderTitle
        {
            get { return (string)GetValue(HeaderTitleProperty); }
            set { SetValue(HeaderTitleProperty, value); }
        }

        public ICommand AcceptCommand
        {
            get { return (ICommand)GetValue(AcceptCommandProperty); }
            set { SetValue(AcceptCommandProperty, value); }
        }

        public string AcceptButtonText
        {
            get { return (string)GetValue(AcceptButtonTextProperty); }
            set { SetValue(AcceptButtonTextProperty, value); }
        }

        public bool IsFullScreen
        {
            get { return (bool)GetValue(IsFullScreenProperty); }
            set { SetValue(IsFullScreenProperty, value); }
        }

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        internal void Show(bool open)
        {
            if (open == IsVisible)
                return;

            IsVisible = open;
            if (!open)
            {
                Content = null;
                return;
            }

            var header = new Label();
            header.SetBinding(Label.TextProperty, new Binding(nameof(HeaderTitle), source: this));
            var layout = new StackLayout { Children = { header } };
            if (ContentTemplate?.CreateContent() is View view)
                layout.Children.Add(view);
            var accept = new Button();
            accept.SetBinding(Button.TextProperty, new Binding(nameof(AcceptButtonText), source: this));
            accept.SetBinding(Button.CommandProperty, new Binding(nameof(AcceptCommand), source: this));
            layout.Children.Add(accept);
            Content = layout;
        }
    }
}
