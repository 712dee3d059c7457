/*
 * Shows a product's bits, an SDS flag and a filter-compliance flag, and binds its own XAML content
 * to itself so that the inner elements bind directly to these properties. Assigning a non-null
 * command turns the main stack layout into one tappable area through XamEffects.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XamEffects;

using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Converters;
using TortaTra.Mobile.PRO.Core;
using TortaTra.Mobile.PRO.Extensions;

namespace TortaTra.Mobile.PRO.Views.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductBitsView : ContentView
    {
        #region Properties

        public static readonly BindableProperty BitsProperty = BindableProperty.Create(nameof(Bits), typeof(ProductBits), typeof(ProductBitsView));
        public ProductBits Bits
        {
            get { return this.GetValue<ProductBits>(BitsProperty); }
            set { SetValue(BitsProperty, value); }
        }

        public static readonly BindableProperty ContainsSDSProperty = BindableProperty.Create(nameof(ContainsSDS), typeof(bool), typeof(ProductBitsView), defaultValue: false);
        public bool ContainsSDS
        {
            get { return this.GetValue<bool>(ContainsSDSProperty); }
            set { SetValue(ContainsSDSProperty, value); }
        }

		public static readonly BindableProperty IsCompliantWithFiltersProperty = BindableProperty.Create(nameof(IsCompliantWithFilters), typeof(bool), typeof(ProductBitsView), defaultValue: false);
		public bool IsCompliantWithFilters
		{
			get { return this.GetValue<bool>(IsCompliantWithFiltersProperty); }
			set { SetValue(IsCompliantWithFiltersProperty, value); }
		}

		/// <summary>
		/// The changed callback runs each time Command receives a new value, whether from a binding
		/// or from code.
		/// </summary>
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ProductBitsView), propertyChanged: CommandPropertyChanged);
        public ICommand Command
        {
            get { return this.GetValue<ICommand>(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        #endregion



        #region BindableProperty changed methods

        static void CommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only a non-null command wires the tap; assigning null changes nothing here.
            if (bindable is ProductBitsView itemView && itemView.Command != null) {
                TouchEffect.SetColor(itemView.MainStackLayout, Constants.UserInterface.PrimaryColor);
                // Inner controls are made input-transparent so that a tap anywhere in the layout
                // reaches the layout's command instead of being consumed by a child.
                EffectsConfig.SetChildrenInputTransparent(itemView.MainStackLayout, true);
                XamEffects.Commands.SetTap(itemView.MainStackLayout, itemView.Command);
            }
        }

        #endregion



        public ProductBitsView()
        {
            InitializeComponent();

            // Only the content's context is set, so the view keeps the binding context inherited
            // from its parent, and outside bindings on Bits or Command still resolve against the
            // parent's data.
            Content.BindingContext = this;
        }
    }
}
