/*
 * P/Invoke bindings to the native MediaInfo library, all using the cdecl convention. A handle is a
 * raw pointer obtained from New, and the caller is responsible for releasing it with Delete. Input
 * is supplied either by path through Open or by pushing chunks through the Open_Buffer Init,
 * Continue and Finalize calls, with ContinueGoToGet asked for the offset to read next. The string
 * wrappers Option and Get pass UTF-16 arguments and copy the returned native string into a managed
 * one, returning an empty string when the pointer is null.
 */
using System;
using System.Runtime.InteropServices;

namespace WelraVik.application.MediaInfo.Native
{
    internal static class MediaInfoNativeMethods
    {
        private const string Dll = "mediainfo.dll";

        [DllImport(Dll, EntryPoint = "MediaInfo_New", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr New();

        [DllImport(Dll, EntryPoint = "MediaInfo_Delete", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Delete(IntPtr handle);

        [DllImport(Dll, EntryPoint = "MediaInfo_Option", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr OptionUnicode(
            IntPtr handle,
            [MarshalAs(UnmanagedType.LPWStr)] string option,
            [MarshalAs(UnmanagedType.LPWStr)] string value);

        public static string Option(IntPtr handle, string option, string value)
        {
            // A null value is sent as an empty string, so the native side never receives a null
            // pointer for it.
            IntPtr raw = OptionUnicode(handle, option, value ?? string.Empty);
            // The native string is copied into a managed string here; this code does not free the
            // returned pointer.
            string result = Marshal.PtrToStringUni(raw);
            return result ?? string.Empty;
        }

        [DllImport(Dll, EntryPoint = "MediaInfo_Open", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Open(
            IntPtr handle,
            [MarshalAs(UnmanagedType.LPWStr)] string filePath);

        [DllImport(Dll, EntryPoint = "MediaInfo_Open_Buffer_Init", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OpenBufferInit(IntPtr handle, long fileSize, long fileOffset);

        [DllImport(Dll, EntryPoint = "MediaInfo_Open_Buffer_Continue", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OpenBufferContinue(IntPtr handle, IntPtr buffer, IntPtr bufferSize);

        [DllImport(Dll, EntryPoint = "MediaInfo_Open_Buffer_Continue_GoTo_Get", CallingConvention = CallingConvention.Cdecl)]
        public static extern long OpenBufferContinueGoToGet(IntPtr handle);

        [DllImport(Dll, EntryPoint = "MediaInfo_Open_Buffer_Finalize", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OpenBufferFinalize(IntPtr handle);

        [DllImport(Dll, EntryPoint = "MediaInfo_Close", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Close(IntPtr handle);

        [DllImport(Dll, EntryPoint = "MediaInfo_Get", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetUnicode(
            IntPtr handle,
            IntPtr streamKind,
            IntPtr streamNumber,
            [MarshalAs(UnmanagedType.LPWStr)] string parameter,
            IntPtr infoKind,
            IntPtr searchKind);

        public static string Get(IntPtr handle, MediaInfoStreamKind streamKind, int streamNumber, string parameter, MediaInfoInfoKind infoKind)
        {
            // The enum values and the stream index are widened to IntPtr to fill the pointer-sized
            // native parameters, and searchKind is always passed as zero.
            IntPtr raw = GetUnicode(handle, (IntPtr)(int)streamKind, (IntPtr)streamNumber, parameter, (IntPtr)(int)infoKind, IntPtr.Zero);
            string result = Marshal.PtrToStringUni(raw);
            return result ?? string.Empty;
        }
    }
}
