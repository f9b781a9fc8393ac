/*
 * Sends untyped messages with Post and is IDisposable, so its owner should dispose it.
 */
using System;

namespace WelraVik.application.PreviewLevelUi
{
    internal interface IPreviewPageChannel : IDisposable
    {
        void Post(object message);
    }
}
