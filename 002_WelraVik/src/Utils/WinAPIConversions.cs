using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace WelraVik.Utils
{
  /// <summary>
  /// Win32 error codes; ERROR_UNDEFINED at -1 marks that no code was set.
  /// </summary>
  internal static class WinError
  {
    public const int ERROR_UNDEFINED = -1;
    public const int ERROR_SUCCESS = 0;
    public const int ERROR_FILE_NOT_FOUND = 2;
  }

  /// <summary>
  /// Process access rights; Flags lets them be combined with bitwise or, and ProcessAllAccess
  /// already holds every bit below it.
  /// </summary>
  [Flags]
  public enum ProcessAccessFlags : uint
  {
    /// <summary>Required to delete the object.</summary>
    Delete = 0x00010000,

    /// <summary>Required to read information in the security descriptor for the object, not including the information in the SACL. To read or write the SACL, you must request the ACCESS_SYSTEM_SECURITY access right. For more information, see SACL Access Right.</summary>
    ReadControl = 0x00020000,

    /// <summary>The right to use the object for synchronization. This enables a thread to wait until the object is in the signaled state.</summary>
    Synchronize = 0x00100000,

    /// <summary>Required to modify the DACL in the security descriptor for the object.</summary>
    WriteDac = 0x00040000,

    /// <summary>Required to change the owner in the security descriptor for the object.</summary>
    WriteOwner = 0x00080000,

    /// <summary>All possible access rights for a process object.</summary>
    ProcessAllAccess = 0x001FFFFF,

    /// <summary>Required to create a process.</summary>
    ProcessCreateProcess = 0x0080,

    /// <summary>Required to create a thread.</summary>
    ProcessCreateThread = 0x0002,

    /// <summary>Required to duplicate a handle using <see cref="NativeMethods.DuplicateHandle"/>.</summary>
    ProcessDupHandle = 0x0040,

    /// <summary>Required to retrieve certain information about a process, such as its token, exit code, and priority class (see <see cref="NativeMethods.OpenProcessToken"/>).</summary>
    ProcessQueryInformation = 0x0400,

    /// <summary>Required to retrieve certain information about a process (see GetExitCodeProcess, GetPriorityClass, IsProcessInJob, QueryFullProcessImageName). A handle that has the PROCESS_QUERY_INFORMATION access right is automatically granted PROCESS_QUERY_LIMITED_INFORMATION.</summary>
    ProcessQueryLimitedInformation = 0x00001000,

    /// <summary>Required to set certain information about a process, such as its priority class (see <see cref="NativeMethods.SetPriorityClass"/>).</summary>
    ProcessSetInformation = 0x0200,

    /// <summary>Required to set memory limits using <see cref="NativeMethods.SetProcessWorkingSetSize"/>.</summary>
    ProcessSetQuota = 0x0100,

    /// <summary>Required to suspend or resume a process.</summary>
    ProcessSuspendResume = 0x0800,

    /// <summary>Required to terminate a process using <see cref="NativeMethods.TerminateProcess"/>.</summary>
    ProcessTerminate = 0x0001,

    /// <summary>Required to perform an operation on the address space of a process (see <see cref="NativeMethods.VirtualProtectEx"/> and <see cref="NativeMethods.WriteProcessMemory"/>).</summary>
    ProcessVmOperation = 0x0008,

    /// <summary>Required to read memory in a process using <see cref="NativeMethods.ReadProcessMemory"/>.</summary>
    ProcessVmRead = 0x0010,

    /// <summary>Required to write to memory in a process using <see cref="NativeMethods.WriteProcessMemory"/>.</summary>
    ProcessVmWrite = 0x0020
  }

  /// <summary>
  /// Window show commands; several names share a value, such as SW_NORMAL and SW_SHOWNORMAL at 1,
  /// and SW_MAX equals the highest command, 11.
  /// </summary>
  public enum ShowCommands
  {
    SW_HIDE = 0,
    SW_SHOWNORMAL = 1,
    SW_NORMAL = 1,
    SW_SHOWMINIMIZED = 2,
    SW_SHOWMAXIMIZED = 3,
    SW_MAXIMIZE = 3,
    SW_SHOWNOACTIVATE = 4,
    SW_SHOW = 5,
    SW_MINIMIZE = 6,
    SW_SHOWMINNOACTIVE = 7,
    SW_SHOWNA = 8,
    SW_RESTORE = 9,
    SW_SHOWDEFAULT = 10,
    SW_FORCEMINIMIZE = 11,
    SW_MAX = 11
  }

  // modes for controlling ui message aggregation
  public enum UIMessageAggregation
  {
    /// <summary>
    /// Each mode decides how queued messages are merged before a message box is shown.
    /// </summary>
    NO_AGGREGATION,           // no aggregation - show everything
    AGGREGATE,                // show first message, aggregate rest in single message box
    NEWEST_ONLY,              // show newest message only, ignore any previous messages
    FIRST_ONLY,               // show only first message, ignore all others
    DISTINCT_ONLY,            // show first unique message only, aggregate rest in single message box
    /// <summary>
    /// Acts as DISTINCT_ONLY but holds the box for 30 seconds.
    /// </summary>
    DISTINCT_ONLY_LONG_WAIT   // same as distinct, but with 30 second display of message box
  }

  //http://msdn.microsoft.com/en-us/library/windows/desktop/dd183565(v=vs.85).aspx
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
  public struct DEVMODE
  {
    /// <summary>
    /// Fixed length of the device name buffer; the marshaled layout depends on it.
    /// </summary>
    private const int CCHDEVICENAME = 32;
    private const int CCHFORMNAME = 32;

    /// <summary>
    /// ByValTStr with SizeConst embeds the name as 32 ANSI chars inside the struct, so the field
    /// order and sizes must match the native layout.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]
    public string dmDeviceName;
    public short dmSpecVersion;
    public short dmDriverVersion;
    /// <summary>
    /// Must hold the size of this struct before the struct is passed to native code.
    /// </summary>
    public short dmSize;
    public short dmDriverExtra;
    /// <summary>
    /// Bit mask that says which of the later fields hold valid data.
    /// </summary>
    public int dmFields;

    public int dmPositionX;
    public int dmPositionY;
    /// <summary>
    /// Marshaled as an int, the underlying type of ScreenOrientation.
    /// </summary>
    public ScreenOrientation dmDisplayOrientation;
    public int dmDisplayFixedOutput;

    public short dmColor;
    public short dmDuplex;
    public short dmYResolution;
    public short dmTTOption;
    public short dmCollate;
    /// <summary>
    /// Same fixed 32 char buffer as the device name.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]
    public string dmFormName;
    public short dmLogPixels;
    public int dmBitsPerPel;
    /// <summary>
    /// Display width and height in pixels.
    /// </summary>
    public int dmPelsWidth;
    public int dmPelsHeight;

    public int dmDisplayFlags;
    /// <summary>
    /// Refresh rate in hertz.
    /// </summary>
    public int dmDisplayFrequency;

    public int dmICMMethod;
    public int dmICMIntent;
    public int dmMediaType;
    public int dmDitherType;
    public int dmReserved1;
    public int dmReserved2;

    public int dmPanningWidth;
    public int dmPanningHeight;
  }
}
