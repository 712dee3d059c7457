/*
 * Runs an ICommand each time a view raises an event picked by name at runtime. On attach,
 * reflection looks the name up among the view's runtime events and wraps the private OnEvent in a
 * delegate of that event's handler type. It then subscribes that delegate; detach unsubscribes the
 * same instance. EventName must therefore be set before the behavior is attached.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Behaviors
{
    /// <summary>
    /// Runs Command each time the view raises the event named by EventName, e.g. an entry's
    /// TextChanged. The command gets no parameter.
    /// </summary>
    public class EventToCommandBehavior : BindableBehavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        /// <summary>
        /// Kept between attach and detach so the handler can be removed from the same event.
        /// </summary>
        private EventInfo _eventInfo;
        /// <summary>
        /// The very delegate instance that was added; removing a newly created one would not
        /// unsubscribe it.
        /// </summary>
        private Delegate _eventHandler;

        public string EventName
        {
            get => this.GetValue<string>(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => this.GetValue<ICommand>(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(View view)
        {
            base.OnAttachedTo(view);

            // An unknown event name fails at attach time with an ArgumentException naming the view
            // type.
            _eventInfo = view.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{view.GetType().Name} has no event named {EventName}.");
            // Binding OnEvent's (object, object) signature to the event's own handler type relies
            // on parameter contravariance. That works for handlers whose sender and argument types
            // are reference types.
            _eventHandler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent))
                .CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(view, _eventHandler);
        }

        protected override void OnDetachingFrom(View view)
        {
            // Null-conditional because _eventInfo stays unset if the lookup never succeeded.
            _eventInfo?.RemoveEventHandler(view, _eventHandler);
            base.OnDetachingFrom(view);
        }

        private void OnEvent(object sender, object eventArgs)
        {
            // CanExecute is asked with null, matching the null passed to Execute.
            if (Command != null && Command.CanExecute(null))
            {
                Command.Execute(null);
            }
        }
    }
}
