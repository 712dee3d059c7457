/*
 * A reusable Grid-based view that exposes a filter model and a tap command as bindable properties,
 * which its own XAML binds to.
 */
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TappableFrame : Grid
    {
        public TappableFrame()
        {
            InitializeComponent();

            // Runs after InitializeComponent so that bindings declared in the XAML resolve against
            // this control's Filter and OnTapCommand.
            BindingContext = this;
        }

        public FilterModel Filter
        {
            get => this.GetValue<FilterModel>(FilterProperty);
            set => SetValue(FilterProperty, value);
        }
    
        public ICommand OnTapCommand
        {
            get => this.GetValue<ICommand>(OnTapCommandProperty);
            set => SetValue(OnTapCommandProperty, value);
        }

        /// <summary>
        /// No default value is given, so Filter stays null until a caller sets or binds it.
        /// </summary>
        public static readonly BindableProperty FilterProperty =
            BindableProperty.Create(nameof(Filter), typeof(FilterModel), typeof(TappableFrame));
        
        public static readonly BindableProperty OnTapCommandProperty =
            BindableProperty.Create(nameof(OnTapCommand), typeof(ICommand), typeof(TappableFrame));
    }
}
