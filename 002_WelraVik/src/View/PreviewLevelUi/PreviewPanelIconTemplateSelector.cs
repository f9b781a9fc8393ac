using WelraVik.application.PreviewLevelUi;
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.View.PreviewLevelUi
{
    /// <summary>
    /// Resolves the sub-tab icon <see cref="DataTemplate"/> for a given
    /// <see cref="PreviewPanel"/> via its <see cref="PreviewPanel.IconKey"/>.
    /// </summary>
    internal class PreviewPanelIconTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null means no template, so the sub-tab shows no icon when the item is not a
            // PreviewPanel or no resource matches IconKey.
            if (item is not PreviewPanel panel || container is not FrameworkElement fe)
                return null;
            return fe.TryFindResource(panel.IconKey) as DataTemplate;
        }
    }
}
