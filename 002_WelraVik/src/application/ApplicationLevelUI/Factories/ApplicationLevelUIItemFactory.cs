/*
 * Builds home-page UI items for a drive path. The parameter object carries the drive, remote path
 * and item type, and Create picks a file or folder item from the type. Each item gets a new
 * process starter and a new explorer selector. The share-link command passed in for that type is
 * shared across items.
 */
using System;
using WelraVik.application.ApplicationLevelUI.Model;
using WelraVik.application.Home.Commands;
using WelraVik.IPC.Models;
using WelraVik.ShellUtils;
using WelraVik.SystemDiagnosticsUtils;
using Common;

namespace WelraVik.application.ApplicationLevelUI.Factories
{
	/// <summary>
	/// Input bundle for ApplicationLevelUIItemFactory.Create, with its values set through the
	/// constructor or its setters.
	/// </summary>
	public class ApplicationLevelUIItemCreateParameters
	{
		public ApplicationLevelUIItemCreateParameters(Drive drive, string remotePath, ItemType type)
		{
			Drive = drive;
			RemotePath = remotePath;
			Type = type;
		}

		public Drive Drive { get; set; }
		public string RemotePath { get; set; }
		public ItemType Type { get; set; }
	}

	/// <summary>
	/// The factory creates an ApplicationLevelUIItem.
	/// </summary>
	public class ApplicationLevelUIItemFactory : IFactory<ApplicationLevelUIItem, ApplicationLevelUIItemCreateParameters>
	{
		/// <summary>
		/// The two commands are kept apart so folder and file items each get their own share-link
		/// behavior.
		/// </summary>
		private readonly IShareLinkCommand _mFolderShareLinkCommand;
		private readonly IShareLinkCommand _mFileShareLinkCommand;

		public ApplicationLevelUIItemFactory(IShareLinkCommand mFolderShareLinkCommand,
			IShareLinkCommand mFileShareLinkCommand)
		{
			_mFolderShareLinkCommand = mFolderShareLinkCommand;
			_mFileShareLinkCommand = mFileShareLinkCommand;
		}

		public ApplicationLevelUIItem Create(ApplicationLevelUIItemCreateParameters parameters)
		{
			switch (parameters.Type)
			{
				case ItemType.File:
                    return new ApplicationLevelUIFile(parameters.Drive, parameters.RemotePath,
                        new StartProcessSystemDiagnostics(), new SelectInFileExplorerShell(), _mFileShareLinkCommand );

                case ItemType.Folder:
                    return new ApplicationLevelUIFolder(parameters.Drive, parameters.RemotePath, 
                        new StartProcessSystemDiagnostics(), new SelectInFileExplorerShell(), _mFolderShareLinkCommand );

            }
            // Any ItemType other than File or Folder ends here.
            throw new ArgumentException("Failed to create ApplicationLevelUIItem. Unknown ItemType." );
        }
    }
}
