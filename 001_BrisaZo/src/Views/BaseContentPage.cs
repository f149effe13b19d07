using Xamarin.Forms;

namespace BrisaZo.Views
{
    /// <summary>
    /// Base of the app's pages. CalculatedHeight is the page's visible height inside its padding,
    /// which pages bind to size a Grid inside a ScrollView.
    /// </summary>
    public class BaseContentPage : ContentPage
    {
        public double CalculatedHeight { get; private set; }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            CalculatedHeight = height - Padding.VerticalThickness;
            OnPropertyChanged(nameof(CalculatedHeight));
        }
    }
}
