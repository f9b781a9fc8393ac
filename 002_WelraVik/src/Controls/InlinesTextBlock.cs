/*
 * Attached property that lets a binding supply a TextBlock's inline runs: each new Inlines value
 * replaces the TextBlock's whole Inlines collection with the given sequence.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace WelraVik.Controls
{
    public static class InlinesTextBlock
    {
        public static readonly DependencyProperty InlinesProperty =
            DependencyProperty.RegisterAttached(
                "Inlines",
                typeof(IEnumerable<Inline>),
                typeof(InlinesTextBlock),
                new FrameworkPropertyMetadata(OnInlinesPropertyChanged));

        public static IEnumerable<Inline> GetInlines(DependencyObject d)
        {
            return (IEnumerable<Inline>)d.GetValue(InlinesProperty);
        }

        public static void SetInlines(DependencyObject d, IEnumerable<Inline> value)
        {
            d.SetValue(InlinesProperty, value);
        }

        /// <summary>
        /// Targets that are not a TextBlock are ignored. Otherwise the existing inlines are cleared
        /// first, so a null or non-Inline value leaves the TextBlock empty.
        /// </summary>
        private static void OnInlinesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBlock textBlock))
            {
                return;
            }

            var inlineCollection = textBlock.Inlines;
            inlineCollection.Clear();

            if (!(e.NewValue is IEnumerable<Inline> inlines))
            {
                return;
            }

            inlineCollection.AddRange(inlines);
        }
    }
}
