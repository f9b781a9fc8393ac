using System.Collections.Generic;
using WelraVik.application.WidgetMessageBox.ViewModels;
using WelraVik.application.WidgetMessageBox.ViewModels.ManageDrives;
using WelraVik.Properties;

namespace WelraVik.application.Drives.ViewModels
{
	/// <summary>
	/// Lists the offline folders a drive's new configuration would leave out of reach, when none
	/// of its connected folders would; the base class caps how many are shown.
	/// </summary>
	public sealed class InaccessibleOfflineFoldersWidgetMessageBoxViewModel : WidgetMessageBoxWithFolderListViewModelBase
	{
		public InaccessibleOfflineFoldersWidgetMessageBoxViewModel(List<WidgetFolderNameSize> folders, int maxDisplayedFolders) : base(folders, maxDisplayedFolders) { }

		public override string Title => Resources.ManageDrivesUnreachableOfflineFoldersTitle_Text;

		public override string Message => Resources.ManageDrivesUnreachableOfflineFoldersMessage_Text;

		public override string ActionText => Resources.ManageDrivesUnreachableOfflineFoldersAction_Text;
	}
}
