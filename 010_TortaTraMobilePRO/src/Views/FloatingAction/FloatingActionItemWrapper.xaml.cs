/*
 * Shows one entry of a floating action menu and places it beside the menu button that owns it.
 * FloatingActionMenuButton inserts each wrapper into its own parent layout and sets ParentButton,
 * Position and MenuDirection first. The wrapper's RelativeLayout constraints are rebuilt from
 * those values on each size change, and tapping the entry closes the menu before running the bound
 * Command.
 */
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Behaviors;
using TortaTra.Mobile.PRO.Extensions;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.FloatingAction
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FloatingActionItemWrapper : StackLayout
    {
        /// <summary>
        /// Assigned by the owning menu button before insertion; the size handler and ButtonCommand
        /// both read it.
        /// </summary>
        private FloatingActionMenuButton _parentButton;

        public FloatingActionMenuButton ParentButton
        {
            get => _parentButton;
            set
            {
                _parentButton = value;
                OnPropertyChanged(nameof(ParentButton));
            }
        }

        public string Text
        {
            get => this.GetValue<string>(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public AppIcon Icon
        {
            get => this.GetValue<AppIcon>(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public Color ButtonColor
        {
            get => this.GetValue<Color>(ButtonColorProperty);
            set => SetValue(ButtonColorProperty, value);
        }

        public FabSize Size
        {
            get => this.GetValue<FabSize>(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        public ICommand Command
        {
            get => this.GetValue<ICommand>(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
           nameof(Text),
           typeof(string),
           typeof(FloatingActionItemWrapper),
           default,
           BindingMode.OneWay);

        public static readonly BindableProperty IconProperty = BindableProperty.Create(
           nameof(Icon),
           typeof(AppIcon),
           typeof(FloatingActionItemWrapper),
          default(AppIcon),
           BindingMode.OneWay);

        public static readonly BindableProperty ButtonColorProperty = BindableProperty.Create(
           nameof(ButtonColor),
           typeof(Color),
           typeof(FloatingActionItemWrapper),
          Color.Default,
           BindingMode.OneWay);

        public static readonly BindableProperty SizeProperty = BindableProperty.Create(
           nameof(Size),
           typeof(FabSize),
           typeof(FloatingActionItemWrapper),
           FabSize.Mini,
           BindingMode.OneWay);


        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
           nameof(Command),
           typeof(ICommand),
           typeof(FloatingActionItemWrapper),
           default,
           BindingMode.OneWay);

        /// <summary>
        /// Copied from the menu button; only Up stacks the entry above the button, any other value
        /// stacks it below.
        /// </summary>
        public FloatingMenuDirection MenuDirection { get; set; }

        public FloatingMenuAnimationBehavior AnimationBehavior => FloatingMenuAnimationBehavior;

        /// <summary>
        /// 1-based slot given by the menu button in insertion order; each slot moves the entry 55
        /// units farther from the button.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// A new Command wrapping ButtonCommand is built on every read.
        /// </summary>
        public ICommand InternalCommand => new Command(ButtonCommand);

        /// <summary>
        /// Waits for the menu to close and its rotation to finish, then runs Command with a null
        /// parameter, and only when CanExecute allows it.
        /// </summary>
        private async void ButtonCommand()
        {
            await ParentButton.TriggerFloatingMenuAsync(false);
            if (Command != null && Command.CanExecute(null))
            {
                Command.Execute(null);
            }
        }

        public FloatingActionItemWrapper()
        {
            InitializeComponent();
            // Points the inner layout's bindings at this wrapper so the XAML can bind to its own
            // properties.
            MainStackLayout.BindingContext = this;
            // The X constraint depends on this entry's own Width, so constraints are rebuilt each
            // time the size changes.
            SizeChanged += FloatingActionItemWrapper_SizeChanged;
        }

        private void FloatingActionItemWrapper_SizeChanged(object sender, EventArgs e)
        {
            // Aligns the entry's right edge 10 units left of the button's right edge: button X
            // 300, width 56, entry width 150 gives 300 - 150 + 56 - 10 = 196.
            RelativeLayout.SetXConstraint(this, Constraint.RelativeToView(ParentButton, (Parent, sibling) => sibling.X - this.Width + sibling.Width - 10));
            // Offset is 15 plus 55 per slot: button Y 500 and Position 2 give 500 - 15 - 110 = 375
            // for Up, and 625 for any other direction.
            RelativeLayout.SetYConstraint(this, Constraint.RelativeToView(ParentButton, (Parent, sibling) => MenuDirection != FloatingMenuDirection.Up ? sibling.Y + 15 + (Position * 55) : sibling.Y - 15 - (Position * 55)));            
            FloatingMenuAnimationBehavior.RecalculateMenuItemPosition(ParentButton, Position, MenuDirection);
        }
    }
}
