/*
 * Reads the bounds of the first Word window whose caption contains the file name, for the base
 * class to center over. No match gives a failed result. A COMException falls back to the Word
 * application window's bounds. Unlike the PowerPoint positioner, no screen scaling correction is
 * applied.
 */
using FluentResults;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.Word.Application;

namespace WelraVik.Utils.MSOfficeWindowPositioners
{
    public class MSWordWindowPositioner : MSOfficeWindowPositioner
    {
        private readonly Application wordApplication;

        public MSWordWindowPositioner()
        {
            wordApplication = (Application)Marshal.GetActiveObject("Word.Application") ?? throw new ArgumentNullException("Could not find Word application.");
        }

        protected override Result<MsOfficeWindow> GetMsWindowParameters(string fileName)
        {
            try
            {
                // Like PowerPoint, the window is found by its caption containing the file name.
                foreach (Microsoft.Office.Interop.Word.Window window in wordApplication.Windows)
                {
                    // This is a case-sensitive substring test, so "a.docx" also matches
                    // "data.docx".
                    if (window.Caption.Contains(fileName))
                    {
                        return Result.Ok(new MsOfficeWindow(window.Top, window.Left, window.Height, window.Width));
                    }
                }

                // The base class logs this failure and leaves the window unmoved.
                return Result.Fail($"Could not find window with file {fileName} opened.");
            }
            catch (COMException)
            {
                // No document window to read; Word's own window is used instead.
                return Result.Ok(new MsOfficeWindow(wordApplication.Top, wordApplication.Left, wordApplication.Height, wordApplication.Width));
            }
        }
    }
}
