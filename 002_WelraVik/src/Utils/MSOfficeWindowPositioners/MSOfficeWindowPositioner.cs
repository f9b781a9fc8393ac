/*
 * Centers a WPF window over an Office window whose bounds a subclass supplies.
 * TryPositionWindowInCenter asks GetMsWindowParameters for those bounds, and MsOfficeWindow scales
 * them by 96/72. The WPF window is then moved so that its center matches the Office window's
 * center. A failed lookup or any exception is logged and returned as a failed result rather than
 * thrown.
 */
using FluentResults;
using NLog;
using System;
using System.Linq;
using System.Windows;

namespace WelraVik.Utils.MSOfficeWindowPositioners
{
    public abstract class MSOfficeWindowPositioner
    {
        protected readonly Logger logger;

        protected class MsOfficeWindow
        {
            /// <summary>
            /// Arguments are ints, so callers passing fractional Office values lose the fraction
            /// before scaling.
            /// </summary>
            public MsOfficeWindow(int top, int left, int height, int width)
            {
                TopInPoints = ToLogicalPoints(top);
                LeftInPoints = ToLogicalPoints(left);
                HeightInPoints = ToLogicalPoints(height);
                WidthInPoints = ToLogicalPoints(width);
            }

            public double TopInPoints { get; set; }

            public double LeftInPoints { get; set; }

            public double HeightInPoints { get; set; }

            public double WidthInPoints { get; set; }

            /// <summary>
            /// Item1 is the vertical center and Item2 the horizontal one; for example, top 100 and
            /// height 400 give 300.
            /// </summary>
            public (double, double) WindowCenter => (TopInPoints + (HeightInPoints / 2),
                                                     LeftInPoints + (WidthInPoints / 2));

            private double ToLogicalPoints(double value)
            {
                // Example: 72 becomes 96 and 300 becomes 400.
                return value * 96 / 72; // 96DPI <=> 72PPI
            }
        }

        public MSOfficeWindowPositioner()
        {
            logger = LogHelper.GetLogger("MSOfficeWindowPositioner");
        }

        protected abstract Result<MsOfficeWindow> GetMsWindowParameters(string fileName);

        public Result TryPositionWindowInCenter(Window windowToPosition, string fileName)
        {
            try
            {
                var officeWindow = GetMsWindowParameters(fileName);
                if (officeWindow.IsFailed)
                {
                    logger.Error(string.Join(" ", officeWindow.Errors.Select(error => error.Message)));
                    return officeWindow.ToResult();
                }

                var value = officeWindow.Value;
                // ActualHeight and ActualWidth are 0 before WPF layout, which would put the
                // window's corner, not its center, at the Office center.
                windowToPosition.Top = value.WindowCenter.Item1 - (windowToPosition.ActualHeight / 2);
                windowToPosition.Left = value.WindowCenter.Item2 - (windowToPosition.ActualWidth / 2);
                return Result.Ok();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
                return Result.Fail(ex.Message);
            }
        }
    } 
}
