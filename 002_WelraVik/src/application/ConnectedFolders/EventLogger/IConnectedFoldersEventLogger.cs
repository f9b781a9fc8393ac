/*
 * Logs connected-folder UI events, with one parameterless method per event: the tab click, the
 * view-in-local and view-in-cloud clicks, and two disconnect clicks.
 */
namespace WelraVik.application.ConnectedFolders.EventLogger
{
    public interface IConnectedFoldersEventLogger
    {
        void LogConnectedFoldersTabClickedEvent();
        void LogConnectedFoldersClickedViewInLocalEvent();
        void LogConnectedFoldersClickedViewInCloudEvent();
        void LogConnectedFoldersClickedDisconnectedFolderEvent();
        void LogConnectedFoldersClickedDisconnectedSelectedFolderEvent();
    }
}
