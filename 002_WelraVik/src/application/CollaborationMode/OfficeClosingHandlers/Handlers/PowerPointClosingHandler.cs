/*
 * Closes one file in a running PowerPoint instance. Handle runs the base class's registration
 * step, attaches through the running object table and resolves the file's local path with the
 * injected query. It then saves and closes the first matching presentation or, failing that,
 * closes the first matching Protected View window. PowerPoint is quit when nothing remains open,
 * and every outcome, including exceptions, comes back as a FluentResults value with an
 * OfficeClosingError type.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.Queries;
using WelraVik.Utils;
using FluentResults;
using Microsoft.Office.Interop.PowerPoint;

namespace WelraVik.application.CollaborationMode.OfficeClosingHandlers.Handlers
{
    internal class PowerPointClosingHandler : OfficeClosingHandlerBase, IOfficeClosingHandler
    {
        private static uint E_FAIL = 0x80004005;
        /// <summary>
        /// Signed form of E_FAIL, compared directly with an exception's HResult in the save step.
        /// </summary>
        private static int E_FAIL_SIGNED = (int)E_FAIL;

        private static uint RPC_E_SERVERCALL_RETRYLATER = 0x8001010A;

        private readonly IGetLocalPathQuery _mGetLocalPathQuery;

        public PowerPointClosingHandler(IGetLocalPathQuery getLocalPathQuery) : base("PowerPoint.Application", "POWERPNT")
        {
            _mGetLocalPathQuery = getLocalPathQuery;
        }

        public async Task<Result> Handle(CloseCollaborationDocumentParametersDTO parameters)
        {
            try
            {
                EnsureRunningObjectTableRegistration();
                var app = Marshal.GetActiveObject(ROTObjectName) as Microsoft.Office.Interop.PowerPoint.Application;
                if (app == null)
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.APP_NOT_RUNNING, "Could not find the PowerPoint.Application running"));
                }

                var localPathResult = await _mGetLocalPathQuery.Get(parameters.DriveID, parameters.RemoteFileNamePath);
                if (localPathResult.IsFailed)
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.ERROR, "Could not get the local file path"));
                }

                var fullLocalPath = Path.Combine(localPathResult.Value, WelnovelPath.GetFileName(parameters.RemoteFileNamePath));
                // Ordinary presentations are checked first; the first match is saved, closed and
                // returned, so any later match stays open.
                foreach (Presentation presentation in app.Presentations)
                {
                    if (presentation.FullName.ToLower() == fullLocalPath.ToLower())
                    {
                        try
                        {
                            presentation.Save();
                        }
                        catch (Exception e)
                        {
                            //It's OK if the presentation has been opened in a Readonly mode and this error will happen.
                            //Fail on all other errors we might encounter
                            if (e.HResult != E_FAIL_SIGNED)
                                throw;
                        }

                        // Closing may leave PowerPoint empty; it quits only when no presentation
                        // and no Protected View window remain.
                        presentation.Close();
                        if (app.Presentations.Count == 0 && app.ProtectedViewWindows.Count == 0)
                        {
                            app.Quit();
                        }
                        return Result.Ok();
                    }
                }

                // Reached only when no ordinary presentation matched; a Protected View window is
                // closed without a save step, and the same quit check follows.
                foreach (ProtectedViewWindow window in app.ProtectedViewWindows)
                {
                    if (window.Presentation.FullName.ToLower() == fullLocalPath.ToLower())
                    {
                        window.Close();
                        if (app.Presentations.Count == 0 && app.ProtectedViewWindows.Count == 0)
                        {
                            app.Quit();
                        }
                        return Result.Ok();
                    }
                }

                // Neither collection held the path, so the caller gets FILE_NOT_FOUND rather than
                // a general error.
                return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.FILE_NOT_FOUND, "Could not find the presentation"));
            }
            catch (Exception e)
            {
                // Busy or not-registered COM failures become APP_BUSY; anything else, including a
                // save error other than E_FAIL, becomes ERROR with the exception text.
                if (e.HResult == (int)RPC_E_SERVERCALL_RETRYLATER || e.HResult == (int)MK_E_UNAVAILABLE)
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.APP_BUSY, $"PowerPoint is busy. Exception caught: {e}"));
                }
                else
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.ERROR, $"Exception caught: {e}"));
                }
            }
        }
    }
}
