// Stand-in for Extended.Wpf.Toolkit's WatermarkTextBox: a plain TextBox carrying a Watermark value,
// which it does not draw.
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(nameof(Watermark), typeof(object), typeof(WatermarkTextBox),
            new PropertyMetadata(null));

        /// <summary>The hint meant to show while the box is empty.</summary>
        public object Watermark
        {
            get => GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }
    }
}
