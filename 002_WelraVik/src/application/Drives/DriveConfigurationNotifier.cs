/*
 * Defines an empty drive-configured message and a disposable handle that removes one observer from
 * a shared observer list.
 */
using System;
using System.Collections.Generic;
using NLog;

namespace WelraVik.application.Drives
{
    /// <summary>
    /// A DTO representing a Drive Configured message.
    /// </summary>
    public class DriveConfiguredDTO
    {
        public DriveConfiguredDTO()
        {
        }
    }

    public class DriveConfiguredUnsubscriber : IDisposable
    {
        private IList<IObserver<DriveConfiguredDTO>> _mObservers;
        private IObserver<DriveConfiguredDTO> _mObserver;

        internal DriveConfiguredUnsubscriber(IList<IObserver<DriveConfiguredDTO>> observers, IObserver<DriveConfiguredDTO> observer)
        {
            this._mObservers = observers;
            this._mObserver = observer;
        }

        public void Dispose()
        {
            // The Contains check makes a second Dispose a no-op, and the removal changes the list
            // the caller passed in.
            if (_mObservers.Contains(_mObserver))
                _mObservers.Remove(_mObserver);
        }
    }
}
