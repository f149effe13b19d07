/*
 * Named colours, each built once when the class is first used.
 */
using Xamarin.Forms;

namespace BrisaZo.Resources
{
    /// <summary>
    /// The app's named colours.
    /// </summary>
    public static class ColorConstants
    {
        /// <summary>
        /// In the eight-digit form, an alpha pair comes before the colour.
        /// </summary>
        public static readonly Color DarkYellowFaded = Color.FromHex("#B4CC9900");
        public static readonly Color BlackToggleButton = Color.FromHex("#222222");
        public static readonly Color BackgroundColour = Color.White;
    }
}
