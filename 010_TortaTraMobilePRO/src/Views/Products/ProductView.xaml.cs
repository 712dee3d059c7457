using System.Windows.Input;

using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Products
{
    /// <summary>
    /// A product as the product cells show it: name, supplier, NOBB number, an expired mark and
    /// its bits strip, whose tap runs ProductBitsCommand.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductView : ContentView
    {
        public static readonly BindableProperty ProductProperty = BindableProperty.Create(nameof(Product), typeof(MessagedObservableProduct), typeof(ProductView));
        public MessagedObservableProduct Product
        {
            get { return this.GetValue<MessagedObservableProduct>(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }

        public static readonly BindableProperty ProductBitsCommandProperty = BindableProperty.Create(nameof(ProductBitsCommand), typeof(ICommand), typeof(ProductView));
        public ICommand ProductBitsCommand
        {
            get { return this.GetValue<ICommand>(ProductBitsCommandProperty); }
            set { SetValue(ProductBitsCommandProperty, value); }
        }

        public ProductView()
        {
            InitializeComponent();

            // The inner content binds to this view's own properties; the view keeps the cell's
            // context, so the cell's bindings on Product and ProductBitsCommand still resolve.
            Content.BindingContext = this;
        }
    }
}
