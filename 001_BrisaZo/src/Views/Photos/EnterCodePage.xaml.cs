/*
 * Shows a code-entry page backed by a view model built from the static Attraction.
 */
namespace BrisaZo.Views.Photos
{
    using BrisaZo.Models.PomVom;
    using BrisaZo.ViewModels.Photos;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterCodePage : ContentPage
    {
        EnterCodeViewModel viewModel;

        /// <summary>
        /// Must be set before construction; later changes don't reach pages already created.
        /// </summary>
        public static Attraction Attraction { get; set; }

        public EnterCodePage()
        {
            BindingContext = viewModel = new EnterCodeViewModel(Attraction);
            InitializeComponent();
        }
    }
}
