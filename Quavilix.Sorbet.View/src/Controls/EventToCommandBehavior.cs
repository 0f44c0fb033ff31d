/*
 * Connects one named event of the attached view to an ICommand by reflection. It subscribes when
 * attached and again whenever EventName changes, and it unsubscribes on detach. _eventInfo and
 * _handler hold the live subscription, so it can be removed later.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// Runs Command whenever the attached view raises the event named EventName (for example a
    /// list's RefreshRequested). The event is found by name, so any handler type works.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<Xamarin.Forms.View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(Xamarin.Forms.View bindable)
        {
            base.OnAttachedTo(bindable);
            // Subscribing after the base call and unsubscribing before the base detach keep the
            // handler inside the attachment.
            Subscribe();
        }

        protected override void OnDetachingFrom(Xamarin.Forms.View bindable)
        {
            Unsubscribe();
            base.OnDetachingFrom(bindable);
        }

        private void Subscribe()
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(EventName))
            {
                return;
            }

            // GetRuntimeEvent finds public events, inherited ones included. An unknown name
            // throws, either out of attaching or out of setting EventName.
            _eventInfo = AssociatedObject.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{AssociatedObject.GetType().Name} has no event {EventName}");

            // A handler of the event's own delegate type that forwards to OnEvent.
            var onEvent = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // OnEvent takes (object, EventArgs), which binds to event delegates whose argument
            // type derives from EventArgs. A handler type with any other signature makes
            // CreateDelegate throw.
            _handler = onEvent.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(AssociatedObject, _handler);
        }

        private void Unsubscribe()
        {
            if (_eventInfo != null && _handler != null && AssociatedObject != null)
            {
                _eventInfo.RemoveEventHandler(AssociatedObject, _handler);
            }

            // Clearing both fields makes a second Unsubscribe harmless, and an EventName change
            // starts from an empty state.
            _eventInfo = null;
            _handler = null;
        }

        /// <summary>
        /// The event's arguments are dropped, and the command always gets a null parameter.
        /// </summary>
        private void OnEvent(object sender, EventArgs eventArgs)
        {
            if (Command != null && Command.CanExecute(null))
            {
                Command.Execute(null);
            }
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            // Removes the handler for the old event name before adding one for the new name.
            // Before the behavior is attached, Subscribe returns early.
            behavior.Unsubscribe();
            behavior.Subscribe();
        }
    }
}
