/*
 * Records connected-folders UI events. Each of the five methods passes the fixed module name, its
 * own event name, two null arguments and a quarter-second TimeSpan to LogEventHelper.LogEvent.
 */
using System;
using WelraVik.Utils;

namespace WelraVik.application.ConnectedFolders.EventLogger
{
    public class ConnectedFoldersEventLogger : IConnectedFoldersEventLogger
    {
        /// <summary>
        /// Shared first argument of every call below, so changing it regroups all five events at
        /// once.
        /// </summary>
        public string Module => "connected_folders";

        public void LogConnectedFoldersTabClickedEvent()
        {
            LogEventHelper.LogEvent(Module, "tab_clicked_connected_folders", null, null, TimeSpan.FromSeconds(0.25));
        }

        public void LogConnectedFoldersClickedViewInLocalEvent()
        {
            LogEventHelper.LogEvent(Module, "clicked_view_in_local", null, null, TimeSpan.FromSeconds(0.25));
        }

        public void LogConnectedFoldersClickedViewInCloudEvent()
        {
            LogEventHelper.LogEvent(Module, "clicked_view_in_cloud", null, null, TimeSpan.FromSeconds(0.25));
        }

        public void LogConnectedFoldersClickedDisconnectedFolderEvent()
        {
            LogEventHelper.LogEvent(Module, "clicked_disconnected_folder", null, null, TimeSpan.FromSeconds(0.25));
        }

        public void LogConnectedFoldersClickedDisconnectedSelectedFolderEvent()
        {
            LogEventHelper.LogEvent(Module, "clicked_disconnected_selected_folder", null, null, TimeSpan.FromSeconds(0.25));
        }
    }
}
