// Stand-in for Microsoft.Office.Interop.Word: the interfaces and enums WelraVik uses on a running
// Word. Interfaces only: no object implements them here, and
// Marshal.GetActiveObject("Word.Application") fails as on a machine without Office.
using System.Collections;

namespace Microsoft.Office.Interop.Word
{
    public interface Application
    {
        Windows Windows { get; }

        int Top { get; }

        int Left { get; }

        int Height { get; }

        int Width { get; }

        Documents Documents { get; }

        ProtectedViewWindows ProtectedViewWindows { get; }

        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    /// <summary>Enumerates Window.</summary>
    public interface Windows : IEnumerable
    {
    }

    public interface Window
    {
        string Caption { get; }

        int Top { get; }

        int Left { get; }

        int Height { get; }

        int Width { get; }
    }

    /// <summary>Enumerates Document.</summary>
    public interface Documents : IEnumerable
    {
        int Count { get; }
    }

    public interface Document
    {
        string FullName { get; }

        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    /// <summary>Enumerates ProtectedViewWindow.</summary>
    public interface ProtectedViewWindows : IEnumerable
    {
        int Count { get; }
    }

    public interface ProtectedViewWindow
    {
        Document Document { get; }

        void Close();
    }

    public enum WdSaveOptions
    {
        wdPromptToSaveChanges = -2,
    }

    public enum WdOriginalFormat
    {
        wdOriginalDocumentFormat = 1,
    }
}
