/*
 * Ties the shared share-link behaviour to folders, so Execute forwards every driveId and path with
 * ShareType.Folder to the injected command.
 */
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models.Share;

namespace WelraVik.application.Home.Commands.ShareLinkCommandImplementations
{
    public class FolderShareLinkCommand : ShareLinkCommand
    {
        public FolderShareLinkCommand(IShareLinkWELNOVELCommand shareLinkWELNOVELCommand) : base(shareLinkWELNOVELCommand)
        {
        }

        protected override ShareType ShareType => ShareType.Folder;
    }
}
