/*
 * Button with a bindable IsWaiting flag that defaults to false, and whose default style key is
 * this type rather than Button.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.Controls
{
    public class AddDriveActionButton : Button
    {
        public static readonly DependencyProperty IsWaitingProperty =
            DependencyProperty.Register(nameof(IsWaiting), typeof(bool), 
                typeof(AddDriveActionButton), new PropertyMetadata(false));

        public bool IsWaiting
        {
            get => (bool) GetValue(IsWaitingProperty);
            set => SetValue(IsWaitingProperty, value);
        }
        
        /// <summary>
        /// This points DefaultStyleKey at this type, so the control needs a theme style keyed on
        /// AddDriveActionButton; without it the Button style would apply.
        /// </summary>
        static AddDriveActionButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AddDriveActionButton), 
                new FrameworkPropertyMetadata(typeof(AddDriveActionButton)));
        }
    }
}
