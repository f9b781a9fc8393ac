/*
 * Adds enter and exit page events, raised by whoever calls the Fire methods; nothing happens when
 * no handler is attached.
 */
using System;

namespace WelraVik.ViewModel
{
    class PageObservableObject : ObservableObject
    {
        public event Action EnterPageEvent;
        public event Action ExitPageEvent;

        public void FireEnterPageEvent()
        {
            EnterPageEvent?.Invoke();
        }

        public void FireExitPageEvent()
        {
            ExitPageEvent?.Invoke();
        }
    }
}
