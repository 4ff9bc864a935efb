/*
 * Runs an ICommand whenever a view raises an event named at runtime. OnAttachedTo looks the event
 * up by reflection, builds a delegate to OnEvent of that event's own handler type, and subscribes
 * it. OnDetachingFrom removes that same delegate. The behavior copies the view's BindingContext
 * when it attaches and again on every change, so a Command binding resolves against the page's
 * view model. EventName is read once, on attach, so it must be set before the behavior is added to
 * a view.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace DrataVio.Behaviors
{
    /// <summary>
    /// Runs Command when the attached view raises the event named by EventName. The behavior takes
    /// the view's BindingContext, so Command can be bound to the page's view model.
    /// </summary>
    public class EventToCommandBehavior : Behavior<Xamarin.Forms.View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        private Xamarin.Forms.View associatedObject;
        private EventInfo eventInfo;
        private Delegate eventHandler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttachedTo(Xamarin.Forms.View bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            // Behaviors do not inherit the view's BindingContext. Without this copy, the Command
            // binding would have no source.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;

            // Throws for a name the view has no event for, as a wrong name is a coding error.
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"EventToCommandBehavior: no event '{EventName}'");
            // OnEvent takes (object, object), so delegate variance lets it stand in for any
            // handler type whose arguments are reference types.
            MethodInfo method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // The delegate is kept in a field because RemoveEventHandler must be given the same
            // instance to unsubscribe.
            eventHandler = method.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, eventHandler);
        }

        protected override void OnDetachingFrom(Xamarin.Forms.View bindable)
        {
            eventInfo.RemoveEventHandler(bindable, eventHandler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = associatedObject.BindingContext;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            // The event's sender and arguments are dropped and the command gets null. When
            // CanExecute returns false, the event is ignored without any notice.
            if (Command != null && Command.CanExecute(null))
            {
                Command.Execute(null);
            }
        }
    }
}
