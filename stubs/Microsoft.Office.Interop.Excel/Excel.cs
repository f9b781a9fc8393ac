// Stand-in for Microsoft.Office.Interop.Excel: the interfaces WelraVik reads from a running Excel.
// Interfaces only: no object implements them here, and Marshal.GetActiveObject("Excel.Application")
// fails as on a machine without Office.
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        Windows Windows { get; }

        double Top { get; }

        double Left { get; }

        double Height { get; }

        double Width { get; }

        Workbooks Workbooks { get; }

        ProtectedViewWindows ProtectedViewWindows { get; }

        void Quit();
    }

    public interface Windows
    {
        /// <summary>Indexed by the window's caption.</summary>
        Window this[object index] { get; }
    }

    public interface Window
    {
        double Top { get; }

        double Left { get; }

        double Height { get; }

        double Width { get; }
    }

    /// <summary>Enumerates Workbook.</summary>
    public interface Workbooks : IEnumerable
    {
        int Count { get; }
    }

    public interface Workbook
    {
        string FullName { get; }

        void Close();
    }

    /// <summary>Enumerates ProtectedViewWindow.</summary>
    public interface ProtectedViewWindows : IEnumerable
    {
        int Count { get; }
    }

    public interface ProtectedViewWindow
    {
        Workbook Workbook { get; }

        void Close();
    }
}
