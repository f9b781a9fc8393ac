/*
 * Declares an awaitable command that acts on a path within the drive given by driveId.
 */
using System.Threading.Tasks;

namespace WelraVik.application.Home.Commands
{
    public interface IShareLinkCommand
    {
        Task Execute(string driveId, string path);
    }
}
