using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.Resources
{
    /// <summary>
    /// XAML {resources:Translate Key}: the AppResources string of that key in the current
    /// AppResources culture.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return AppResources.ResourceManager.GetString(Text, AppResources.Culture);
        }
    }
}
