// Stand-ins for LabelHtml.Forms.Plugin and Xamarin.FFImageLoading.Forms (not served here).
using Xamarin.Forms;

namespace LabelHtml.Forms.Plugin.Abstractions
{
    /// <summary>
    /// A Label that shows its Text as HTML.
    /// </summary>
    public class HtmlLabel : Label
    {
        public static readonly BindableProperty AndroidLegacyModeProperty = BindableProperty.Create(
            "AndroidLegacyMode", typeof(bool), typeof(HtmlLabel), false);

        public HtmlLabel()
        {
            TextType = TextType.Html;
        }
    }
}

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An Image whose downloads the platform caches.
    /// </summary>
    public class CachedImage : Image
    {
    }
}
