/*
 * Lists connected folders that cannot be reached. The folders and the display limit go to the
 * folder-list base, and only the title, message and action text are overridden from resources. The
 * action text is the same resource the synced-folders dialog uses.
 */
using System.Collections.Generic;
using WelraVik.Properties;

namespace WelraVik.application.WidgetMessageBox.ViewModels.ManageDrives
{
	public sealed class InaccessibleConnectedFoldersWidgetMessageBoxViewModel : WidgetMessageBoxWithFolderListViewModelBase
	{
		public InaccessibleConnectedFoldersWidgetMessageBoxViewModel(List<WidgetFolderNameSize> folders, int maxDisplayedFolders) : base(folders, maxDisplayedFolders) { }

		public override string Title => Resources.ManageDrivesUnreachableConnectedFoldersTitle_Text;

		public override string Message => Resources.ManageDrivesUnreachableConnectedFoldersMessage_Text;

		public override string ActionText => Resources.ManageDrivesUnreachableOfflineFoldersAction_Text;
	}
}
