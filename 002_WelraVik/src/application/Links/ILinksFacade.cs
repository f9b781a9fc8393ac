/*
 * Asynchronously asks for the open-file link policy for a file, given its folder path, file name
 * and drive label. It returns the answer as OpenLinkResultArgs inside a Result.
 */
using WelraVik.application.Drives.Queries;
using WelraVik.application.CysavikActions.Queries;
using WelraVik.application.Notifications;
using WelraVik.application.WidgetMessageBox;
using WelraVik.IPC.Models;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.Links
{
    public interface ILinksFacade
    {
        Task<Result<OpenLinkResultArgs>> AskForOpenFileLinkPolicy(string folderPath, string fileName, string driveLabel);
    }
}
