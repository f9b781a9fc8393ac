using System.Windows;

namespace Common.Dialog
{
    public interface IDialog
    {
        /// <summary>
        /// Gets or sets the data for the UI to display.
        /// </summary>
        object DataContext { get; set; }

        /// <summary>
        /// Setting it on a modal window closes that window.
        /// </summary>
        bool? DialogResult { get; set; }

        Window Owner { get; set; }

        void Close();

        bool? ShowDialog();
    }
}
