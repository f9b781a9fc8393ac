// Stand-in for Windows.UI.Notifications: the toast templates are built as XML, but there is no
// notification platform to show them, so ToastNotifier.Show fails saying so.
using System;
using Windows.Data.Xml.Dom;
using Windows.Foundation;

namespace Windows.UI.Notifications
{
    public enum ToastTemplateType
    {
        ToastImageAndText01,
        ToastText02,
    }

    public class ToastNotification
    {
        private readonly XmlDocument _mContent;

        public ToastNotification(XmlDocument content)
        {
            _mContent = content;
        }

#pragma warning disable CS0067 // raised when the user clicks the toast: never here, as no toast is shown
        public event TypedEventHandler<ToastNotification, object> Activated;
#pragma warning restore CS0067
    }

    public class ToastNotifier
    {
        private readonly string _mApplicationId;

        internal ToastNotifier(string applicationId)
        {
            _mApplicationId = applicationId;
        }

        public void Show(ToastNotification notification)
        {
            throw new PlatformNotSupportedException("No toast notification platform here: the toast for " + _mApplicationId + " is not shown");
        }
    }

    public static class ToastNotificationManager
    {
        public static ToastNotifier CreateToastNotifier(string applicationId)
        {
            return new ToastNotifier(applicationId);
        }

        /// <summary>
        /// Both templates have two text elements (a title and a message); ToastImageAndText01 also
        /// has an image.
        /// </summary>
        public static XmlDocument GetTemplateContent(ToastTemplateType type)
        {
            string binding = type == ToastTemplateType.ToastImageAndText01
                ? "<binding template=\"ToastImageAndText01\"><image id=\"1\" src=\"\"/><text id=\"1\"></text><text id=\"2\"></text></binding>"
                : "<binding template=\"ToastText02\"><text id=\"1\"></text><text id=\"2\"></text></binding>";
            return new XmlDocument("<toast><visual>" + binding + "</visual></toast>");
        }
    }
}
