// Stand-in for Microsoft.Xaml.Behaviors' triggers and actions: a trigger attached to an element runs
// its actions when it fires; an EventTrigger fires on the named event of that element.
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>The triggers of one element; each trigger added is attached to that element.</summary>
    public class TriggerCollection : Collection<TriggerBase>
    {
        private readonly DependencyObject _mAssociatedObject;

        internal TriggerCollection(DependencyObject associatedObject)
        {
            _mAssociatedObject = associatedObject;
        }

        protected override void InsertItem(int index, TriggerBase item)
        {
            base.InsertItem(index, item);
            item.Attach(_mAssociatedObject);
        }
    }

    /// <summary>Something done when a trigger fires.</summary>
    public abstract class TriggerAction : DependencyObject
    {
        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }

    [ContentProperty(nameof(Actions))]
    public abstract class TriggerBase : DependencyObject
    {
        public Collection<TriggerAction> Actions { get; } = new Collection<TriggerAction>();

        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }
    }

    /// <summary>Fires on the event named EventName (Loaded unless set) of the element it is attached to.</summary>
    public class EventTrigger : TriggerBase
    {
        public string EventName { get; set; } = "Loaded";

        protected override void OnAttached()
        {
            EventInfo eventInfo = AssociatedObject.GetType().GetEvent(EventName);
            if (eventInfo == null)
            {
                throw new ArgumentException($"{AssociatedObject.GetType().Name} has no event {EventName}");
            }

            MethodInfo handler = typeof(EventTrigger).GetMethod(nameof(OnSourceEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            eventInfo.AddEventHandler(AssociatedObject, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler));
        }

        /// <summary>Runs the actions, with the event's arguments as their parameter.</summary>
        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }

        private void OnSourceEvent(object sender, EventArgs eventArgs)
        {
            OnEvent(eventArgs);
        }
    }
}
