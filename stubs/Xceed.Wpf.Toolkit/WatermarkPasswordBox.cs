// Stand-in for Extended.Wpf.Toolkit's WatermarkPasswordBox: a control holding a PasswordBox, whose
// password it exposes and whose PasswordChanged it raises as its own; the Watermark is not drawn.
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class WatermarkPasswordBox : ContentControl
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(nameof(Watermark), typeof(object), typeof(WatermarkPasswordBox),
            new PropertyMetadata(null));

        /// <summary>The inner box's PasswordChanged bubbles to this control as the same routed event.</summary>
        public static readonly RoutedEvent PasswordChangedEvent = PasswordBox.PasswordChangedEvent.AddOwner(typeof(WatermarkPasswordBox));

        private readonly PasswordBox _mPasswordBox = new PasswordBox();

        public WatermarkPasswordBox()
        {
            Content = _mPasswordBox;
            Focusable = false;
        }

        public event RoutedEventHandler PasswordChanged
        {
            add => AddHandler(PasswordChangedEvent, value);
            remove => RemoveHandler(PasswordChangedEvent, value);
        }

        public string Password
        {
            get => _mPasswordBox.Password;
            set => _mPasswordBox.Password = value;
        }

        public SecureString SecurePassword => _mPasswordBox.SecurePassword;

        /// <summary>The hint meant to show while the box is empty.</summary>
        public object Watermark
        {
            get => GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }
    }
}
