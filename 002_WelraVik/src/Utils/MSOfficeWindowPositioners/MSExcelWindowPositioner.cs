/*
 * Reads the screen position and size of the Excel window showing a given file from the Excel
 * instance already running, supplying the Excel-specific step of the base positioner. The
 * constructor attaches through the COM running object table, so it fails unless Excel is open. If
 * looking up the window raises a COM error, the bounds of the whole Excel application window are
 * returned instead.
 */
using System;
using FluentResults;
using Microsoft.Office.Interop.Excel;

namespace WelraVik.Utils.MSOfficeWindowPositioners
{
    public class MSExcelWindowPositioner : MSOfficeWindowPositioner
    {
        private readonly Application excelApplication;

        public MSExcelWindowPositioner()
        {
            excelApplication =
                (Application)System.Runtime.InteropServices.Marshal.GetActiveObject("Excel.Application") ??
                throw new ArgumentNullException("Could not find Excel application.");
        }

        protected override Result<MsOfficeWindow> GetMsWindowParameters(string fileName)
        {
            try
            {
                // The Windows collection is indexed here by the file name as Excel shows it in the
                // window caption.
                var excelWindow = excelApplication.Windows[fileName];

                if (excelWindow == null)
                    return Result.Fail("Could not find window with file " + fileName + " opened.");

                // Excel reports these values as doubles, so each cast truncates, for example
                // 120.75 becomes 120.
                return Result.Ok(new MsOfficeWindow((int)excelWindow.Top, (int)excelWindow.Left, (int)excelWindow.Height, (int)excelWindow.Width));
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // "[-2147188160] The workbook specified does not exist."
                // S-2736: Excel 365 Single Sign-On doesn't work correctly
                return Result.Ok(new MsOfficeWindow((int)excelApplication.Top, (int)excelApplication.Left, (int)excelApplication.Height, (int)excelApplication.Width));
            }
        }
    }
}
