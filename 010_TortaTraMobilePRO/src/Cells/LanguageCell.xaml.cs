/*
 * A list cell whose XAML view binds to the cell itself, exposing one two-way bindable language
 * definition.
 */
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguageCell : Base.ExtendedViewCell
    {
        #region Bindable Properties

        /// <summary>
        /// Defaults to null and binds two-way unless a binding says otherwise, so changes made
        /// through the cell flow back to the bound source.
        /// </summary>
        public static readonly BindableProperty LanguageDefinitionProperty = BindableProperty.Create(nameof(LanguageDefinition), typeof(LanguageDefinition), typeof(LanguageCell), null, BindingMode.TwoWay);
        public LanguageDefinition LanguageDefinition
        {
            get => this.GetValue<LanguageDefinition>(LanguageDefinitionProperty);
            set => SetValue(LanguageDefinitionProperty, value);
        }

        #endregion

        public LanguageCell()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which builds View from the XAML; the view's
            // bindings then resolve against this cell.
            View.BindingContext = this;
        }

    }
}
