/*
 * Defines an immutable notification made of a message, a priority, a type and the tabs it appears
 * on. Equals, GetHashCode and the == and != operators all compare the same four properties. So two
 * separately built notifications with equal fields count as the same item, for example in a set or
 * as a dictionary key.
 */
using System.Collections.Generic;

namespace WelraVik.application.Notifications.Model
{
    public class Notification
    {
        public Notification(string message,
                            int priority,
                            NotificationType type,
                            NotificationTabs showOnTabs = NotificationTabs.All)
        {
            Message = message;
            Priority = priority;
            Type = type;
            ShowOnTabs = showOnTabs;
        }

        public NotificationType Type { get; }
        public NotificationTabs ShowOnTabs { get; }
        public string Message { get; }
        public int Priority { get; }

        public override bool Equals(object obj)
        {
            // Message is compared with string ==, which is ordinal and case-sensitive, so "Error"
            // and "error" differ.
            return obj is Notification notificationItem &&
                Type == notificationItem.Type &&
                ShowOnTabs == notificationItem.ShowOnTabs &&
                Message == notificationItem.Message &&
                Priority == notificationItem.Priority;
        }

        public override int GetHashCode()
        {
            // With unchecked, the multiplications wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                var hashCode = 329388527;
                hashCode = hashCode * -1521134295 + Type.GetHashCode();
                hashCode = hashCode * -1521134295 + ShowOnTabs.GetHashCode();
                // The default comparer returns a hash for a null Message instead of throwing.
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Message);
                hashCode = hashCode * -1521134295 + Priority.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(Notification a, Notification b)
        {
            // Casting to object makes these null checks compare references; comparing the operands
            // directly would call this operator again and recurse forever.
            if (((object)a == null) && ((object)b == null))
            {
                return true;
            }
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            return a.Equals(b);
        }

        public static bool operator !=(Notification a, Notification b)
        {
            return !(a == b);
        }
    }
}
