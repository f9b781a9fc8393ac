/*
 * Logs offline-folder UI events under the module "offline_folders", one method per event name.
 * Each method makes a single LogEventHelper.LogEvent call with the same fixed arguments.
 */
using System;
using WelraVik.Utils;

namespace WelraVik.application.OfflineFolders.EventLogger
{
    public class OfflineFoldersEventLogger : IOfflineFoldersEventLogger
    {
        public string Module
        {
            get
            {
                return "offline_folders";
            }
        }

        public void LogOfflineFoldersTabClickedEvent()
        {
            // All four methods pass the same arguments apart from the event name: two nulls, a
            // 0.25-second TimeSpan and false. Changing one of these means changing all four
            // methods.
            LogEventHelper.LogEvent(Module, "tab_clicked_offline_folders", null, null, TimeSpan.FromSeconds(0.25), false);
        }

        public void LogOfflineFoldersClickedViewInLocalEvent()
        {
            LogEventHelper.LogEvent(Module, "clicked_view_in_local", null, null, TimeSpan.FromSeconds(0.25), false);
        }

        public void LogOfflineFoldersClickedRemovedFolderEvent()
        {
            LogEventHelper.LogEvent(Module, "clicked_removed_folder", null, null, TimeSpan.FromSeconds(0.25), false);
        }

        public void LogOfflineFoldersClickedRemovedSelectedFolderEvent()
        {
            LogEventHelper.LogEvent(Module, "clicked_removed_selected_folder", null, null, TimeSpan.FromSeconds(0.25), false);
        }
    }
}
