/*
 * Builds the page's view model from a media item and attraction passed in through static
 * properties, which must be set before the page is constructed.
 */
using BrisaZo.Models.PomVom;
using BrisaZo.ViewModels.Photos;

using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ConfirmAddPhotoPage : ContentPage
  {
    private ConfirmAddPhotoViewModel viewModel;

    public static MediaItem MediaItem { get; set; }
    public static Attraction Attraction { get; set; }

    public ConfirmAddPhotoPage()
    {
      InitializeComponent();

      BindingContext = viewModel = new ConfirmAddPhotoViewModel(MediaItem, Attraction);

      // These are cleared once consumed, so a later page starts from null unless they are set
      // again.
      MediaItem = null;
      Attraction = null;
    }
  }
}
