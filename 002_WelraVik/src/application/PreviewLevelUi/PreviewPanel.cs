using Common;
using System.Windows;

namespace WelraVik.application.PreviewLevelUi
{
    /// <summary>
    /// One launcher button and its content.
    /// </summary>
    internal sealed class PreviewPanel : ObservableObject
    {
        public PreviewPanel(
            PreviewLevelUiMode mode,
            string iconKey,
            string toolTip,
            IPreviewPageProtocol protocol,
            bool followsSelection,
            string closedView)
        {
            Mode = mode;
            IconKey = iconKey;
            ToolTip = toolTip;
            Protocol = protocol;
            FollowsSelection = followsSelection;
            ClosedView = closedView;
        }

        public PreviewLevelUiMode Mode { get; }

        public string IconKey { get; }

        public string ToolTip { get; }

        public IPreviewPageProtocol Protocol { get; }

        /// Whether the page shows the selected files, as opposed to the selection-independent ones
        public bool FollowsSelection { get; }

        /// The view name of the page's previewClosed message that hides this panel, or null if it has none
        public string ClosedView { get; }

        public bool IsVisible { get; private set; }

        public bool IsChecked { get; private set; }

        /// <summary>
        /// Always raises both notices, even when the values are unchanged.
        /// </summary>
        public void Update(bool isVisible, bool isChecked)
        {
            IsVisible = isVisible;
            IsChecked = isChecked;
            OnPropertiesChanged(nameof(IsVisible), nameof(IsChecked));
        }
    }
}
