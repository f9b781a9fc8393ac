using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FluentResults;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace WelraVik.Utils.MSOfficeWindowPositioners
{
    public class MSPowerPointWindowPositioner : MSOfficeWindowPositioner
    {
        private readonly Application powerPointApplication;

        public MSPowerPointWindowPositioner()
        {
            powerPointApplication = (Application)Marshal.GetActiveObject("PowerPoint.Application") ?? throw new ArgumentNullException("Could not find PowerPoint application.");
        }

        protected override Result<MsOfficeWindow> GetMsWindowParameters(string fileName)
        {
            try
            {
                DocumentWindow documentWindow = null;
                foreach (DocumentWindow window in powerPointApplication.Windows)
                {
                    if (window.Caption.Contains(fileName))
                    {
                        documentWindow = window;
                        break;
                    }
                }

                if (documentWindow == null)
                {
                    return Result.Fail($"Could not find window with file {fileName} opened.");
                }

                return GetMsOfficeWindow(documentWindow.Top, documentWindow.Left, documentWindow.Height, documentWindow.Width);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // No document opened. Use powerPointApplication instead.
                return GetMsOfficeWindow(powerPointApplication.Top, powerPointApplication.Left, powerPointApplication.Height, powerPointApplication.Width);
            }
        }

        private Result<MsOfficeWindow> GetMsOfficeWindow(float top, float left, float height, float width)
        {
            // This sampled point is the window's bottom-right corner, so a window that spans two
            // monitors is matched to the one holding that corner.
            double primaryScreenScalingFactor = ScreenExtensions.GetScreenScalingFactor(Screen.PrimaryScreen);

            // Casting to int drops the fractional points, so positions shift by less than one
            // point.
            var msOfficeWindow = new MsOfficeWindow((int)top, (int)left, (int)height, (int)width);

            var screenWithWindow = Screen.FromPoint(new System.Drawing.Point((int)((msOfficeWindow.LeftInPoints + msOfficeWindow.WidthInPoints) * primaryScreenScalingFactor),
                                                                             (int)((msOfficeWindow.TopInPoints + msOfficeWindow.HeightInPoints) * primaryScreenScalingFactor)));

            // This is the reported factor of the screen holding the window, so the two factors
            // compared below are on the same scale.
            var screenWithWindowScalingFactor = ScreenExtensions.GetScreenScalingFactor(screenWithWindow);

            // When the primary factor is above the window screen's factor, the window is
            // rejected and no position is given.
            if (primaryScreenScalingFactor > screenWithWindowScalingFactor)
            {
                return Result.Fail($"Cannot get proper window position with those DPI settings.");
            }

            // If this is not a primary screen and DPI settings are different primary screen and window location should be recalculated.
            if (!screenWithWindow.Primary && primaryScreenScalingFactor < screenWithWindowScalingFactor)
            {
                // This rebuilds the window from the raw Office values scaled by the window
                // screen's factor; for example, a left of 300 at 1.25 becomes 375 before the 96/72
                // conversion.
                msOfficeWindow = new MsOfficeWindow((int)(top * screenWithWindowScalingFactor), 
                                                    (int)(left * screenWithWindowScalingFactor), 
                                                    (int)(height * screenWithWindowScalingFactor), 
                                                    (int)(width * screenWithWindowScalingFactor));
            }

            return Result.Ok(msOfficeWindow);
        }
    }
}
