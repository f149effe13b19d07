using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrisaZo.Extensions
{
    /// <summary>
    /// Lets XAML pass the resource name as the bare value, as in {ext:ImageResource
    /// BrisaZo.Resources.Icon_GreenCheck.png}.
    /// </summary>
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }


        public object ProvideValue(IServiceProvider serviceProvider)
        {

            if (Source == null)
            {
                return null;
            }
            // The name must be the full manifest resource name in this assembly.
            var imageSource = ImageSource.FromResource(Source, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
            return imageSource;
        }
    }
}
