using Microsoft.Xaml.Behaviors;
using System;
using System.Windows;

namespace WelraVik.Behaviours
{
    /// <summary>
    /// Implements an EventTrigger that sets the <see cref="RoutedEventArgs.Handled"/> property to <value>true</value>
    /// automatically. This is an elegant way to handle <see cref="RoutedEvent"/> args without executing
    /// an ICommand e.g. by chaining a <see cref="System.Windows.Controls.TextBox.TextChanged"/> with another <see cref="EventCommandTrigger"/>.
    /// </summary>
    public class HandlingEventTrigger : Microsoft.Xaml.Behaviors.EventTrigger
    {
        protected override void OnEvent(EventArgs eventArgs)
        {
            // Handled is set before the actions run, so the routed event stops even if an action
            // fails. Non-routed events pass through unchanged.
            if (eventArgs is RoutedEventArgs routedEventArgs)
            {
                routedEventArgs.Handled = true;
            }

            base.OnEvent(eventArgs);
        }
    }
}
