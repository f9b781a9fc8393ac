// Stand-in for Microsoft.Xaml.Behaviors' triggers and actions: an EventTrigger runs its actions in
// OnEvent, which a derived trigger may override. No XAML or code attaches a trigger to an element's
// event, so nothing fires one here.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>The triggers of one element.</summary>
    public class TriggerCollection : Collection<TriggerBase>
    {
        internal TriggerCollection()
        {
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

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }
    }

    public class EventTrigger : TriggerBase
    {
        /// <summary>Runs the actions, with the event's arguments as their parameter.</summary>
        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }
}
