/*
 * Wraps one native MediaInfo instance and feeds it file data through the buffer API instead of
 * letting it open the path itself. OpenBuffer and OpenBufferAsync share one loop. It initialises
 * with the stream length, copies each 64 KiB read into unmanaged memory and passes it to the
 * parser. It stops once the parser reports it is finalized, and seeks whenever the parser asks for
 * another offset. Both stop early once the running byte count passes the budget. Dispose, or the
 * finalizer if Dispose never ran, releases the native instance.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace WelraVik.application.MediaInfo.Native
{
    public sealed class MediaInfoHandle : IMediaInfoHandle
    {
        /// <summary>
        /// A bit in the OpenBufferContinue return value; it is tested with a mask because other
        /// status bits can be set alongside it.
        /// </summary>
        private const long OpenBufferStatusFinalized = 0x08;

        /// <summary>
        /// The native instance pointer; it is zero after Dispose or finalization.
        /// </summary>
        private IntPtr _handle;
        private bool _disposed;

        public MediaInfoHandle()
        {
            // Failing here guarantees no object exists with a zero pointer, so later calls can
            // pass _handle without checking it.
            _handle = MediaInfoNativeMethods.New();
            if (_handle == IntPtr.Zero)
            {
                throw new InvalidOperationException("MediaInfo_New returned NULL.");
            }
        }

        public bool OpenFile(string filePath)
        {
            ThrowIfDisposed();
            // The native library opens the path directly here; a non-zero return means the open
            // succeeded.
            return MediaInfoNativeMethods.Open(_handle, filePath) != IntPtr.Zero;
        }

        /// <summary>
        /// The synchronous twin of OpenBufferAsync, reporting through out parameters. It returns
        /// false only when the budget is exceeded, and in that case OpenBufferFinalize is not
        /// called.
        /// </summary>
        public bool OpenBuffer(Stream stream, long bytesBudget, out long bytesRead, out bool budgetExceeded)
        {
            ThrowIfDisposed();
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            if (bytesBudget <= 0)
            {
                throw new ArgumentOutOfRangeException("bytesBudget");
            }

            // C# requires both out values to be assigned before any return, including the early
            // budget exit.
            bytesRead = 0;
            budgetExceeded = false;

            // ParseSpeed 0 requests the quickest parse, and Cover_Data base64 makes embedded cover
            // art come back as text.
            MediaInfoNativeMethods.Option(_handle, "ParseSpeed", "0");
            MediaInfoNativeMethods.Option(_handle, "Cover_Data", "base64");

            // For a non-seekable stream, -1 tells the parser the total size is unknown.
            long fileSize = stream.CanSeek ? stream.Length : -1;
            MediaInfoNativeMethods.OpenBufferInit(_handle, fileSize, 0);

            // Each read lands in the managed array and is then copied into the unmanaged block
            // handed to native code. Both must stay the same size, or Marshal.Copy could overrun.
            byte[] managedBuffer = new byte[65536];
            IntPtr nativeBuffer = Marshal.AllocHGlobal(65536);

            // The finally frees the unmanaged block on every exit, including the budget return and
            // any exception from Read or Seek.
            try
            {
                while (true)
                {
                    int read = stream.Read(managedBuffer, 0, managedBuffer.Length);
                    // A zero-byte read means end of stream; parsing is then finalized with
                    // whatever has been fed.
                    if (read <= 0)
                    {
                        break;
                    }

                    // bytesRead counts every byte fed, including bytes read again after a seek.
                    // With a budget of 100000, the first 65536-byte chunk passes. The second
                    // brings the total to 131072, so the method returns before that chunk reaches
                    // the parser.
                    bytesRead += read;
                    if (bytesRead > bytesBudget)
                    {
                        budgetExceeded = true;
                        return false;
                    }

                    Marshal.Copy(managedBuffer, 0, nativeBuffer, read);
                    long openBufferStatus = (long)MediaInfoNativeMethods.OpenBufferContinue(_handle, nativeBuffer, (IntPtr)read);
                    // Once the parser is finalized it needs no more data, so no further reads or
                    // seeks happen.
                    if ((openBufferStatus & OpenBufferStatusFinalized) == OpenBufferStatusFinalized)
                    {
                        break;
                    }

                    // -1 means no jump was requested; any other value is an absolute offset the
                    // parser wants to read from next.
                    long seekTo = MediaInfoNativeMethods.OpenBufferContinueGoToGet(_handle);
                    if (seekTo != -1)
                    {
                        if (!stream.CanSeek)
                        {
                            // A non-seekable stream cannot honour the jump, so parsing ends with
                            // what has been read so far.
                            break;
                        }
                        long current = stream.Seek(seekTo, SeekOrigin.Begin);
                        // Re-initialising with the position Seek actually returned tells the
                        // parser where the next chunk starts.
                        MediaInfoNativeMethods.OpenBufferInit(_handle, fileSize, current);
                    }
                }

                MediaInfoNativeMethods.OpenBufferFinalize(_handle);
                return true;
            }
            finally
            {
                Marshal.FreeHGlobal(nativeBuffer);
            }
        }

        /// <summary>
        /// The same loop as OpenBuffer, but reads are awaited with the token and the outcome comes
        /// back as an OpenBufferResult. A cancelled read throws out of the method after the finally
        /// frees the native buffer.
        /// </summary>
        public async Task<OpenBufferResult> OpenBufferAsync(Stream stream, long bytesBudget, CancellationToken cancellationToken)
        {
            ThrowIfDisposed();
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            if (bytesBudget <= 0)
            {
                throw new ArgumentOutOfRangeException("bytesBudget");
            }

            long bytesRead = 0;

            MediaInfoNativeMethods.Option(_handle, "ParseSpeed", "0");
            MediaInfoNativeMethods.Option(_handle, "Cover_Data", "base64");

            long fileSize = stream.CanSeek ? stream.Length : -1;
            MediaInfoNativeMethods.OpenBufferInit(_handle, fileSize, 0);

            byte[] managedBuffer = new byte[65536];
            IntPtr nativeBuffer = Marshal.AllocHGlobal(65536);

            try
            {
                while (true)
                {
                    // Only the read observes the token; a cancellation between reads is noticed at
                    // the next ReadAsync.
                    int read = await stream.ReadAsync(managedBuffer, 0, managedBuffer.Length, cancellationToken).ConfigureAwait(false);
                    if (read <= 0)
                    {
                        break;
                    }

                    bytesRead += read;
                    if (bytesRead > bytesBudget)
                    {
                        return new OpenBufferResult(success: false, bytesRead: bytesRead, budgetExceeded: true);
                    }

                    Marshal.Copy(managedBuffer, 0, nativeBuffer, read);
                    long openBufferStatus = (long)MediaInfoNativeMethods.OpenBufferContinue(_handle, nativeBuffer, (IntPtr)read);
                    if ((openBufferStatus & OpenBufferStatusFinalized) == OpenBufferStatusFinalized)
                    {
                        break;
                    }

                    long seekTo = MediaInfoNativeMethods.OpenBufferContinueGoToGet(_handle);
                    if (seekTo != -1)
                    {
                        if (!stream.CanSeek)
                        {
                            break;
                        }
                        long current = stream.Seek(seekTo, SeekOrigin.Begin);
                        MediaInfoNativeMethods.OpenBufferInit(_handle, fileSize, current);
                    }
                }

                MediaInfoNativeMethods.OpenBufferFinalize(_handle);

                // Success is reported whether the loop ended at end of stream, at finalization or
                // at an unmet seek request. It does not mean any stream was recognised.
                return new OpenBufferResult(success: true, bytesRead: bytesRead, budgetExceeded: false);
            }
            finally
            {
                Marshal.FreeHGlobal(nativeBuffer);
            }
        }

        public string Option(string option, string value)
        {
            ThrowIfDisposed();
            // Returns the native library's reply string for the option.
            return MediaInfoNativeMethods.Option(_handle, option, value);
        }

        public string Get(MediaInfoStreamKind streamKind, int streamNumber, string parameter)
        {
            // Defaults the info kind to Text, i.e. the displayed value.
            return Get(streamKind, streamNumber, parameter, MediaInfoInfoKind.Text);
        }

        public string Get(MediaInfoStreamKind streamKind, int streamNumber, string parameter, MediaInfoInfoKind infoKind)
        {
            ThrowIfDisposed();
            return MediaInfoNativeMethods.Get(_handle, streamKind, streamNumber, parameter, infoKind);
        }

        /// <summary>
        /// Repeated calls are no-ops. Close ends the open session before Delete frees the instance,
        /// and SuppressFinalize stops the finalizer from deleting it a second time.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            if (_handle != IntPtr.Zero)
            {
                MediaInfoNativeMethods.Close(_handle);
                MediaInfoNativeMethods.Delete(_handle);
                _handle = IntPtr.Zero;
            }

            _disposed = true;
            GC.SuppressFinalize(this);
        }

        ~MediaInfoHandle()
        {
            // Only Delete runs here, freeing the native instance when Dispose was never called.
            if (_handle != IntPtr.Zero)
            {
                MediaInfoNativeMethods.Delete(_handle);
                _handle = IntPtr.Zero;
            }
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("MediaInfoHandle");
            }
        }
    }
}
