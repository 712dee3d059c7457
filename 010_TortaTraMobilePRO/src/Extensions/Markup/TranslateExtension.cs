using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Extensions.Markup
{
    /// <summary>
    /// The app string named by Text, in the current UI culture: {res:Translate Text=Key} or
    /// {res:Translate Key}. Uppercase capitalises it; Suffix is appended, after a space when
    /// SuffixSpace is set. A key with no string shows the key itself.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<string>
    {
        public string Text { get; set; }

        public bool Uppercase { get; set; }

        public string Suffix { get; set; }

        public bool SuffixSpace { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return string.Empty;
            }

            var culture = CultureInfo.CurrentUICulture;
            var translation = Resources.Resources.ResourceManager.GetString(Text, culture) ?? Text;

            if (Uppercase)
            {
                translation = translation.ToUpper(culture);
            }

            if (!string.IsNullOrEmpty(Suffix))
            {
                translation += SuffixSpace ? " " + Suffix : Suffix;
            }

            return translation;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
