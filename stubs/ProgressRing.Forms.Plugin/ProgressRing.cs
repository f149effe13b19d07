// Stand-in for the ProgressRing plugin control (package not served here): a plain Xamarin.Forms ProgressBar.
using Xamarin.Forms;

namespace ProgressRingControl.Forms.Plugin
{
    /// <summary>A ProgressBar (Progress 0..1) with the ring's thickness and colours.</summary>
    public class ProgressRing : ProgressBar
    {
        public static readonly BindableProperty RingThicknessProperty =
            BindableProperty.Create(nameof(RingThickness), typeof(double), typeof(ProgressRing), 0d);

        public static readonly BindableProperty RingBaseColorProperty =
            BindableProperty.Create(nameof(RingBaseColor), typeof(Color), typeof(ProgressRing), Color.Default);

        public static readonly BindableProperty RingProgressColorProperty =
            BindableProperty.Create(nameof(RingProgressColor), typeof(Color), typeof(ProgressRing), Color.Default);

        /// <summary>
        /// The ring values are only stored here and nothing draws a ring, whereas the plugin
        /// renders a circular ring with them.
        /// </summary>
        public double RingThickness
        {
            get { return (double)GetValue(RingThicknessProperty); }
            set { SetValue(RingThicknessProperty, value); }
        }

        public Color RingBaseColor
        {
            get { return (Color)GetValue(RingBaseColorProperty); }
            set { SetValue(RingBaseColorProperty, value); }
        }

        public Color RingProgressColor
        {
            get { return (Color)GetValue(RingProgressColorProperty); }
            set { SetValue(RingProgressColorProperty, value); }
        }
    }
}
