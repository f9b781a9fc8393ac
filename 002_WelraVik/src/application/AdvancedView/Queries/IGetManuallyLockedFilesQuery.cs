/*
 * Lists a drive's manually locked files as ManuallyLockedFile entries inside a Result, through a
 * method named Execute.
 */
using FluentResults;
using WelraVik.IPC.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.AdvancedView.Queries
{
    public interface IGetManuallyLockedFilesQuery
    {
        Task<Result<List<ManuallyLockedFile>>> Execute(string driveId);
    }
}
