/*
 * Declares four parameterless calls, one per user action on the offline folders tab, each logging
 * its own event.
 */
namespace WelraVik.application.OfflineFolders.EventLogger
{
    public interface IOfflineFoldersEventLogger
    {
        void LogOfflineFoldersTabClickedEvent();
        void LogOfflineFoldersClickedViewInLocalEvent();
        void LogOfflineFoldersClickedRemovedFolderEvent();
        void LogOfflineFoldersClickedRemovedSelectedFolderEvent();
    }
}
