/*
 * Code-behind for a compiled XAML page that binds to its own new view model.
 */
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views.Preferences;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CommunicationPreferencesPage : BaseContentPage
{
	public CommunicationPreferencesPage()
	{
		// The context is set before InitializeComponent, so bindings created while the XAML loads
		// already have the view model.
		BindingContext = new ViewModels.Preferences.CommunicationPreferencesViewModel();
		InitializeComponent();
	}
}
