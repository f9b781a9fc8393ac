/*
 * Extends IDialog with what a modeless view needs: a non-blocking Show, a closing state and a
 * Closed event.
 */
using System;

namespace Common.Dialog
{
    public interface INoBlockingDialog : IDialog
    {
        bool IsClosing { get; }

        void Show();

        event EventHandler Closed;
    }
}
