/*
 * Keeps a behavior's binding context in step with the object it is attached to, so bindings on the
 * behavior resolve against the same view model. OnAttachedTo records the object, copies its
 * context and subscribes to its context changes. OnDetachingFrom unsubscribes and clears
 * AssociatedObject.
 */
using System;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);

            AssociatedObject = bindable;

            if (bindable.BindingContext != null)
                BindingContext = bindable.BindingContext;

            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T view)
        {
            base.OnDetachingFrom(view);

            view.BindingContextChanged -= OnBindingContextChanged;

            AssociatedObject = null;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
