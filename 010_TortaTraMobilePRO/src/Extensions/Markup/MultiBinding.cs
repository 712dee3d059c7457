using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Extensions.Markup
{
    /// <summary>
    /// Binds a property to several values at once through Converter, e.g. a list shown only when
    /// the page is not busy and not empty. The bindings are its content.
    /// </summary>
    [ContentProperty(nameof(Bindings))]
    public class MultiBinding : IMarkupExtension<BindingBase>
    {
        public IList<BindingBase> Bindings { get; } = new List<BindingBase>();

        public IMultiValueConverter Converter { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new Xamarin.Forms.MultiBinding
            {
                Bindings = Bindings,
                Converter = Converter
            };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
