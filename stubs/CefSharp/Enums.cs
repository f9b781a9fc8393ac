// Stand-in for CefSharp's enums that WelraVik's handlers use.
using System;

namespace CefSharp
{
    /// <summary>What a resource handler tells the engine to do with a request.</summary>
    public enum CefReturnValue
    {
        Cancel,
        Continue,
    }

    [Flags]
    public enum MediaAccessPermissionType
    {
        None = 0,
        DeviceAudioCapture = 1,
    }

    /// <summary>Where a page asked a link to open; passed through, never read.</summary>
    public enum WindowOpenDisposition
    {
    }
}
