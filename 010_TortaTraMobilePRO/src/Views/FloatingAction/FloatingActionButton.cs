/*
 * Declares a floating action button as a bindable Xamarin.Forms view that only holds state: size,
 * colors, shadow flag, icon, text, a selection animation flag, and a command with its parameter.
 * Each of these is backed by a BindableProperty, so XAML bindings and styles can set it. A tap is
 * reported through SendClickedAsync, which runs the bound command and then raises Clicked.
 */
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Extensions;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.FloatingAction
{
    public class FloatingActionButton : global::Xamarin.Forms.View
    {
        /// <summary>
        /// Defaults to FabSize.Normal. Like every property here, changes go through SetValue, so
        /// bindings and property-changed notifications see them.
        /// </summary>
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(FabSize), typeof(FloatingActionButton), FabSize.Normal);
        public FabSize Size
        {
            get { return (FabSize)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        /// <summary>
        /// The defaults are blue for the normal state and gray for both ripple and disabled, so
        /// ripple and disabled look the same until one of them is set.
        /// </summary>
        public static readonly BindableProperty NormalColorProperty = BindableProperty.Create(nameof(NormalColor), typeof(Color), typeof(FloatingActionButton), Color.Blue);
        public Color NormalColor
        {
            get { return this.GetValue<Color>(NormalColorProperty); }
            set { SetValue(NormalColorProperty, value); }
        }

        public static readonly BindableProperty RippleColorProperty = BindableProperty.Create(nameof(RippleColor), typeof(Color), typeof(FloatingActionButton), Color.Gray);
        public Color RippleColor
        {
            get { return this.GetValue<Color>(RippleColorProperty); }
            set { SetValue(RippleColorProperty, value); }
        }

        public static readonly BindableProperty DisabledColorProperty = BindableProperty.Create(nameof(DisabledColor), typeof(Color), typeof(FloatingActionButton), Color.Gray);
        public Color DisabledColor
        {
            get { return this.GetValue<Color>(DisabledColorProperty); }
            set { SetValue(DisabledColorProperty, value); }
        }

        /// <summary>
        /// The shadow is on by default.
        /// </summary>
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(FloatingActionButton), true);
        public bool HasShadow
        {
            get { return this.GetValue<bool>(HasShadowProperty); }
            set { SetValue(HasShadowProperty, value); }
        }

        /// <summary>
        /// AppIcon.Default is used when no icon is bound.
        /// </summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(AppIcon), typeof(FloatingActionButton), AppIcon.Default);
        public AppIcon Source
        {
            get { return this.GetValue<AppIcon>(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }        

        /// <summary>
        /// There is no default, so Command is null until it is bound, and SendClickedAsync then
        /// skips the command step.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(FloatingActionButton));
        public ICommand Command
        {
            get { return this.GetValue<ICommand>(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Passed unchanged to both CanExecute and Execute.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(FloatingActionButton));
        public object CommandParameter
        {
            get { return this.GetValue<object>(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #region Properties

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public static readonly BindableProperty AnimateOnSelectionProperty = BindableProperty.Create(nameof(AnimateOnSelection), typeof(bool), typeof(FloatingActionButton), true);
        public bool AnimateOnSelection
        {
            get { return this.GetValue<bool>(AnimateOnSelectionProperty); }
            set { SetValue(AnimateOnSelectionProperty, value); }
        }      

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(FloatingActionButton));

        public string Text
        {
            get { return this.GetValue<string>(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        #endregion

        public event EventHandler<EventArgs> Clicked;

        /// <summary>
        /// The parameter is read once, so CanExecute and Execute see the same value. The command
        /// runs before Clicked is raised, and Clicked fires even when Command is null or CanExecute
        /// returns false. Nothing is awaited, so the returned task has already completed when the
        /// method returns. Overrides can add awaited work.
        /// </summary>
        public virtual async Task SendClickedAsync()
        {
            var parameter = CommandParameter;
            if (Command != null && Command.CanExecute(parameter))
            {
                Command.Execute(parameter);
            }

            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
