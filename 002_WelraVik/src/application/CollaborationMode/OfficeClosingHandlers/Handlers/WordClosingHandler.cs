/*
 * Closes one file in a running Word instance. After the base class's registration step and
 * attaching through the running object table, Handle resolves the local path and lets the
 * read-only dialog closer run. It then closes the first document or Protected View window whose
 * path matches, comparing paths without regard to case. Word is quit when nothing remains open,
 * and failures, including exceptions, return as FluentResults values with an OfficeClosingError
 * type.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.Queries;
using WelraVik.Utils;
using FluentResults;
using Microsoft.Office.Interop.Word;
using Exception = System.Exception;
using Marshal = System.Runtime.InteropServices.Marshal;
using Type = System.Type;

namespace WelraVik.application.CollaborationMode.OfficeClosingHandlers.Handlers
{
    public class WordClosingHandler : OfficeClosingHandlerBase, IOfficeClosingHandler
    {
        private static uint RPC_E_SERVERCALL_RETRYLATER = 0x8001010A;

        private readonly IGetLocalPathQuery _mGetLocalPathQuery;
        private readonly IReadOnlyDialogHandler _mReadOnlyDialogHandler;

        public WordClosingHandler(IGetLocalPathQuery getLocalPathQuery, IReadOnlyDialogHandler readOnlyDialogHandler) : base("Word.Application", "WINWORD")
        {
            _mGetLocalPathQuery = getLocalPathQuery;
            _mReadOnlyDialogHandler = readOnlyDialogHandler;
        }

        public async Task<Result> Handle(CloseCollaborationDocumentParametersDTO parameters)
        {
            try
            {
                EnsureRunningObjectTableRegistration();
                var app = Marshal.GetActiveObject(ROTObjectName) as Microsoft.Office.Interop.Word.Application;
                if (app == null)
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.APP_NOT_RUNNING, "Could not find the Word.Application running"));
                }

                var localPathResult = await _mGetLocalPathQuery.Get(parameters.DriveID, parameters.RemoteFileNamePath);
                if (localPathResult.IsFailed)
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.ERROR, "Could not get the local file path"));
                }

                var fullLocalPath = Path.Combine(localPathResult.Value, WelnovelPath.GetFileName(parameters.RemoteFileNamePath));

                // The dialog closer always runs; Word is quit early only when it found at least
                // one such dialog and no document is open.
                if (await _mReadOnlyDialogHandler.CloseReadOnlyDialogs("bosa_sdm_msword") && app.Documents.Count == 0)
                {
                    // Type.Missing fills the three optional COM arguments of Quit, so Word uses
                    // its defaults.
                    object missed = Type.Missing;
                    app.Quit(ref missed, ref missed, ref missed);
                    return Result.Ok();
                }

                // The first document whose lower-cased full path equals the target is closed and
                // the method returns; later matches are not visited.
                foreach (Document document in app.Documents)
                {
                    if (document.FullName.ToLower() == fullLocalPath.ToLower())
                    {
                        // The save option passed is wdPromptToSaveChanges, so unsaved changes are
                        // left to Word's own prompt; the file keeps its original format and is not
                        // routed.
                        object wdDoNotSaveChanges = Microsoft.Office.Interop.Word.WdSaveOptions.wdPromptToSaveChanges;
                        object saveFormat = WdOriginalFormat.wdOriginalDocumentFormat;
                        object routeDocument = false;
                        document.Close(ref wdDoNotSaveChanges, ref saveFormat, ref routeDocument);
                        // Quits only when closing left no documents and no Protected View windows,
                        // so Word stays open for any other file.
                        if (app.Documents.Count == 0 && app.ProtectedViewWindows.Count == 0)
                        {
                            object missed = Type.Missing;
                            app.Quit(ref missed, ref missed, ref missed);
                        }
                        return Result.Ok();
                    }
                }

                // Checked only when no ordinary document matched; the window is closed and the
                // same quit rule applies.
                foreach (ProtectedViewWindow window in app.ProtectedViewWindows)
                {
                    if (window.Document.FullName.ToLower() == fullLocalPath.ToLower())
                    {
                        window.Close();
                        if (app.Documents.Count == 0 && app.ProtectedViewWindows.Count == 0)
                        {
                            object missed = Type.Missing;
                            app.Quit(ref missed, ref missed, ref missed);
                        }
                        return Result.Ok();
                    }
                }

                return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.FILE_NOT_FOUND, "Could not find the document"));
            }
            catch (Exception e)
            {
                // Busy and not-registered COM failures map to APP_BUSY so the caller can tell them
                // apart from other errors, which map to ERROR.
                if (e.HResult == (int)RPC_E_SERVERCALL_RETRYLATER || e.HResult == (int)MK_E_UNAVAILABLE)
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.APP_BUSY, $"Word is busy. Exception caught: {e}"));
                }
                else
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.ERROR, $"Exception caught: {e}"));
                }
            }
        }
    }
}
