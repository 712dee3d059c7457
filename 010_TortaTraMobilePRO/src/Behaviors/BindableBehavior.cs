/*
 * Gives a behavior the binding context of the element it is attached to, so bindings declared on
 * the behavior resolve against the same source. It records the element as AssociatedObject, copies
 * its context on attach, and copies it again on every BindingContextChanged event until the
 * handler is removed on detach.
 */
using System;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Behaviors
{
    public class BindableBehavior<T> : Behavior<T> where T : BindableObject
    {
        public T AssociatedObject
        {
            get;
            private set;
        }

        protected override void OnAttachedTo(T visualElement)
        {
            base.OnAttachedTo(visualElement);

            AssociatedObject = visualElement;

            // The context is copied only when set, so a null context on attach leaves the
            // behavior's own context unchanged until the change event fires.
            if (visualElement.BindingContext != null)
            {
                BindingContext = visualElement.BindingContext;
            }

            visualElement.BindingContextChanged += OnBindingContextChanged;
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnDetachingFrom(T view)
        {
            view.BindingContextChanged -= OnBindingContextChanged;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
