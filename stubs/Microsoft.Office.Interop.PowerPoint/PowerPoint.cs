// Stand-in for Microsoft.Office.Interop.PowerPoint: the interfaces WelraVik reads from a running
// PowerPoint. Interfaces only: no object implements them here, and
// Marshal.GetActiveObject("PowerPoint.Application") fails as on a machine without Office.
using System.Collections;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface Application
    {
        DocumentWindows Windows { get; }

        float Top { get; }

        float Left { get; }

        float Height { get; }

        float Width { get; }

        Presentations Presentations { get; }

        ProtectedViewWindows ProtectedViewWindows { get; }

        void Quit();
    }

    /// <summary>Enumerates DocumentWindow.</summary>
    public interface DocumentWindows : IEnumerable
    {
    }

    public interface DocumentWindow
    {
        string Caption { get; }

        float Top { get; }

        float Left { get; }

        float Height { get; }

        float Width { get; }
    }

    /// <summary>Enumerates Presentation.</summary>
    public interface Presentations : IEnumerable
    {
        int Count { get; }
    }

    public interface Presentation
    {
        string FullName { get; }

        void Save();

        void Close();
    }

    /// <summary>Enumerates ProtectedViewWindow.</summary>
    public interface ProtectedViewWindows : IEnumerable
    {
        int Count { get; }
    }

    public interface ProtectedViewWindow
    {
        Presentation Presentation { get; }

        void Close();
    }
}
