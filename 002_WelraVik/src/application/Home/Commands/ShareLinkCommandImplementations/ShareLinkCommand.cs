/*
 * Base share-link command that forwards each request to an injected IShareLinkWELNOVELCommand and
 * adds the share type supplied by its subclass.
 */
using System.Threading.Tasks;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models.Share;

namespace WelraVik.application.Home.Commands.ShareLinkCommandImplementations
{
    public abstract class ShareLinkCommand : IShareLinkCommand
    {
        private readonly IShareLinkWELNOVELCommand _mShareLinkWELNOVELCommand;

        protected abstract ShareType ShareType { get; }

        public ShareLinkCommand(IShareLinkWELNOVELCommand shareLinkWELNOVELCommand)
        {
            _mShareLinkWELNOVELCommand = shareLinkWELNOVELCommand;
        }

        public Task Execute(string driveId, string path)
        {
            // ShareType is read through the subclass override on each call, so the subclass alone
            // decides the type sent along with driveId and path.
            return _mShareLinkWELNOVELCommand.Execute(driveId, path, ShareType);
        }
    }
}
