using System;
using System.Windows;
using System.Windows.Threading;
using Common;

namespace WelraVik.Utils
{
    /// <summary>
    /// Common.IDispatcher over the application's UI dispatcher (or, with no application, the
    /// dispatcher of the thread that creates the wrapper).
    /// </summary>
    public class DispatcherWrapper : IDispatcher
    {
        private readonly Dispatcher _mDispatcher;

        public DispatcherWrapper()
        {
            _mDispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        }

        public void Invoke(Action action)
        {
            _mDispatcher.Invoke(action);
        }

        public void BeginInvoke(Action action)
        {
            _mDispatcher.BeginInvoke(action);
        }

        public TResult Invoke<TResult>(Func<TResult> callback)
        {
            return _mDispatcher.Invoke(callback);
        }
    }
}
