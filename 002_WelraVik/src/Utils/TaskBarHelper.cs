using System.Windows;
using Screen = System.Windows.Forms.Screen;

namespace WelraVik.Utils
{
    public static class TaskBarHelper
    {
        /// <summary>
        /// The corner of the primary screen's work area next to the notification area, in WPF
        /// units: the taskbar's right end, or its bottom end when it stands at the left or right
        /// edge.
        /// </summary>
        public static Point GetSysTrayCornerPoint()
        {
            var screen = Screen.PrimaryScreen;
            var bounds = screen.Bounds;
            var workArea = SystemParameters.WorkArea;

            // The taskbar sits on the side where the work area stops short of the screen bounds.
            if (screen.WorkingArea.Left > bounds.Left)
            {
                return new Point(workArea.Left, workArea.Bottom);
            }

            if (screen.WorkingArea.Top > bounds.Top)
            {
                return new Point(workArea.Right, workArea.Top);
            }

            return new Point(workArea.Right, workArea.Bottom);
        }
    }
}
