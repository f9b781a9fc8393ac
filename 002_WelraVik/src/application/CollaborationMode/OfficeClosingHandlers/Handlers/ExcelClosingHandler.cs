/*
 * Closes one file in a running Excel instance. Handle runs the base class's registration step and
 * attaches to Excel through the running object table. It then asks the injected path query for the
 * file's local folder, lets the read-only dialog closer run, and closes every workbook or
 * Protected View window whose full path matches. Excel is quit when nothing is left open. Every
 * outcome, including exceptions, comes back as a FluentResults value carrying an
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
using Microsoft.Office.Interop.Excel;

namespace WelraVik.application.CollaborationMode.OfficeClosingHandlers.Handlers
{
    internal class ExcelClosingHandler : OfficeClosingHandlerBase, IOfficeClosingHandler
    {
        private readonly IGetLocalPathQuery _mGetLocalPathQuery;
        private readonly IReadOnlyDialogHandler _mReadOnlyDialogHandler;
        /// <summary>
        /// Cast to int before it is compared with the signed HResult; together with the base
        /// class's MK_E_UNAVAILABLE it turns a failure into APP_BUSY rather than ERROR.
        /// </summary>
        private static uint RPC_E_SERVERCALL_RETRYLATER = 0x8001010A;

        public ExcelClosingHandler(IGetLocalPathQuery getLocalPathQuery, IReadOnlyDialogHandler readOnlyDialogHandler) : base("Excel.Application", "EXCEL")
        {
            _mGetLocalPathQuery = getLocalPathQuery;
            _mReadOnlyDialogHandler = readOnlyDialogHandler;
        }

        public async Task<Result> Handle(CloseCollaborationDocumentParametersDTO parameters)
        {
            try
            {
                // Must run before GetActiveObject. If Excel is not yet in the running object
                // table, this tries to get it registered, but the lookup below can still throw,
                // and the catch handles that.
                EnsureRunningObjectTableRegistration();
                var app = Marshal.GetActiveObject(ROTObjectName) as Microsoft.Office.Interop.Excel.Application;
                if (app == null)
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.APP_NOT_RUNNING, "Could not find the Excel.Application running"));
                }

                var localPathResult = await _mGetLocalPathQuery.Get(parameters.DriveID, parameters.RemoteFileNamePath);
                if (localPathResult.IsFailed)
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.ERROR, "Could not get the local file path"));
                }

                // Example: a folder of C:\Sync\Team and a name of Budget.xlsx give
                // C:\Sync\Team\Budget.xlsx; matching below lower-cases both sides, so
                // C:\SYNC\team\budget.XLSX also matches.
                var fullLocalPath = Path.Combine(localPathResult.Value, WelnovelPath.GetFileName(parameters.RemoteFileNamePath));

                // The dialog closer always runs first; Excel is quit early only when it found at
                // least one such dialog and no workbook is open.
                if (await _mReadOnlyDialogHandler.CloseReadOnlyDialogs("bosa_sdm_XL9") && app.Workbooks.Count == 0)
                {
                    app.Quit();
                    return Result.Ok();
                }

                var found = false;
                // These loops do not stop at the first match, so every matching workbook and
                // window is closed before the quit check.
                foreach (Workbook workbook in app.Workbooks)
                {
                    if (workbook.FullName.ToLower() == fullLocalPath.ToLower())
                    {
                        workbook.Close();
                        found = true;
                    }
                }
                foreach (ProtectedViewWindow window in app.ProtectedViewWindows)
                {
                    if (window.Workbook.FullName.ToLower() == fullLocalPath.ToLower())
                    {
                        window.Close();
                        found = true;
                    }
                }

                if (found)
                {
                    if (app.Workbooks.Count == 0 && app.ProtectedViewWindows.Count == 0)
                    {
                        app.Quit();
                    }
                    return Result.Ok();
                }
                else
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.FILE_NOT_FOUND, "Could not find the workbook"));
                }
            }
            catch (Exception e)
            {
                if (e.HResult == (int)RPC_E_SERVERCALL_RETRYLATER || e.HResult == (int)MK_E_UNAVAILABLE)
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.APP_BUSY, $"Excel is busy. Exception caught: {e}"));
                }
                else
                {
                    return Result.Fail(new OfficeClosingError(OfficeClosingError.ErrorType.ERROR, $"Exception caught: {e}"));
                }

            }
        }
    }
}
