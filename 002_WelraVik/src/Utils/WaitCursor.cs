using System;
using System.Windows.Input;

namespace WelraVik.Utils
{
    /// <summary>
    /// Shows the busy cursor over the whole application until disposed, then restores the cursor
    /// that was set before. Create and dispose it on the UI thread.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private readonly Cursor _mPreviousCursor;

        public WaitCursor()
        {
            _mPreviousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _mPreviousCursor;
        }
    }
}
