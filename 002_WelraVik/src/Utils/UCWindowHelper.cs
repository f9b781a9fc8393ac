/*
 * Keeps at most one window of type T. Show activates the open one or creates a new one, and the
 * Closed handler clears the field so the next Show recreates it.
 */
using System.Windows;

namespace WelraVik.Utils
{
    class UCWindowHelper<T> where T : Window, new()
    {
        private T _mWindow;

        public void Show()
        {
            if (_mWindow != null)
            {
                SystemWindows.GlobalActivate(_mWindow);
                return;
            }

            _mWindow = new T();
            _mWindow.Closed += (sender, args) => _mWindow = null;
            _mWindow.Show();
        }

        public void Close()
        {
            (_mWindow as Window)?.Close();
        }
    }
}
