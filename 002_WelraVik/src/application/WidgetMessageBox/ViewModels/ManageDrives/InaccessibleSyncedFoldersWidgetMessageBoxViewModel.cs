/*
 * Lists synced folders that cannot be reached. The folders and the display limit go to the
 * folder-list base, and only the title and message differ from the connected-folders dialog, which
 * shares this action text.
 */
using System.Collections.Generic;
using WelraVik.Properties;

namespace WelraVik.application.WidgetMessageBox.ViewModels.ManageDrives
{
	public sealed class InaccessibleSyncedFoldersWidgetMessageBoxViewModel : WidgetMessageBoxWithFolderListViewModelBase
	{
		public InaccessibleSyncedFoldersWidgetMessageBoxViewModel(List<WidgetFolderNameSize> folders, int maxDisplayedFolders) : base(folders, maxDisplayedFolders) { }

		public override string Title => Resources.ManageDrivesUnreachableSyncedFoldersTitle_Text;

		public override string Message => Resources.ManageDrivesUnreachableSyncedFoldersMessage_Text;

		public override string ActionText => Resources.ManageDrivesUnreachableOfflineFoldersAction_Text;
	}
}
