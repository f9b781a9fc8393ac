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
            // This attaches to an already running Word instance; the constructor fails when none
            // is running.
            wordApplication = (Application)Marshal.GetActiveObject("Word.Application") ?? throw new ArgumentNullException("Could not find Word application.");
        }
    }
}
