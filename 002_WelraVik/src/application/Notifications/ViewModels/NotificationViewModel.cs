/*
 * An immutable type and message pair for display. It rejects a null or empty message with
 * ArgumentException, so every view model holds some text.
 */
using System;
using WelraVik.application.Notifications.Model;

namespace WelraVik.application.Notifications.ViewModels
{
    public class NotificationViewModel
    {
        public NotificationViewModel(NotificationType type, string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentException($"'{nameof(message)}' cannot be null or empty", nameof(message));
            }

            Type = type;
            Message = message;
        }

        public NotificationType Type { get; }
        public string Message { get; }
    }
}
