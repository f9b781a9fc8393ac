/*
 * Copies a link of the chosen kind for a file or folder on a drive.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface ICopyLinkWELNOVELCommand
    {
        Task<Result> Execute(string driveId, string path, bool isFolder, CopyLinkType linkType);
    }
}
