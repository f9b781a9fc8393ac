using System.Windows;

namespace WelraVik.Utils
{
    public static class WindowsUtils
    {
        /// <summary>
        /// The top-left position for a popup of the given size placed against a corner of the
        /// work area (such as the tray corner), so that the popup stays inside the work area.
        /// </summary>
        public static Point GetPopupWindowLocation(double width, double height, Point corner)
        {
            var workArea = SystemParameters.WorkArea;
            bool cornerAtRight = corner.X > workArea.Left + workArea.Width / 2;
            bool cornerAtBottom = corner.Y > workArea.Top + workArea.Height / 2;

            return new Point(cornerAtRight ? corner.X - width : corner.X,
                cornerAtBottom ? corner.Y - height : corner.Y);
        }
    }
}
