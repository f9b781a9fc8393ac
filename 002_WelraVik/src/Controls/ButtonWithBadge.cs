/*
 * Button with a BadgeType dependency property that defaults to BadgeType.None, giving styles and
 * templates a value to bind to.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.Controls
{
    public class ButtonWithBadge : Button
    {
        public static readonly DependencyProperty BadgeTypeProperty = DependencyProperty.Register(
            nameof(BadgeType), typeof(BadgeType), typeof(Button), new PropertyMetadata(BadgeType.None));

        public BadgeType BadgeType
        {
            get => (BadgeType)GetValue(BadgeTypeProperty);
            set => SetValue(BadgeTypeProperty, value);
        }
    }
}
