/*
 * Turns network warning updates and app mode changes into one current notification. It shows the
 * bad-network warning while the warning state is Begin or On, then the stable-network message
 * after the state moves to Off or End. Being offline, or the status checker reporting the network
 * unavailable, clears both. The stable message appears only if something was already on show, and
 * a one-shot timer later removes it if it is still current. Every change of Notification raises
 * NotificationChanged, which can happen on the timer's thread-pool thread as well as the caller's.
 */
using System;
using WelraVik.application.Notifications.Model;
using WelraVik.application.Notifications.DTOs;
using WelraVik.application.Utils;
using System.Timers;

namespace WelraVik.application.Notifications.NotificationProviders
{
    public class BadNetworkNotificationProvider : INotificationProvider
    {
        public class Settings
        {
            public Settings(TimeSpan stableNetworkNotificationDuration)
            {
                StableNetworkNotificationDuration = stableNetworkNotificationDuration;
            }

            public TimeSpan StableNetworkNotificationDuration { get; }
        }

        private readonly BadNetworkOccuredNotification _mBadNetworkOccuredNotification;
        private readonly StableNetworkRestoredNotification _mStableNetworkRestoredNotification;
        
        private readonly Timer _mStableNetworkRestoredNotificationVisibilityTimer;
        private readonly INetworkStatusChecker _mNetworkStatusChecker;

        Notification _mNotification;

        public BadNetworkNotificationProvider(INetworkStatusChecker networkStatusChecker, Settings settings)
        {
            _mBadNetworkOccuredNotification = new BadNetworkOccuredNotification();
            _mStableNetworkRestoredNotification = new StableNetworkRestoredNotification();
            
            // AutoReset false makes the timer fire once per Start. The interval is in
            // milliseconds, so a 5-second setting gives 5000.
            _mStableNetworkRestoredNotificationVisibilityTimer = new Timer(settings.StableNetworkNotificationDuration.TotalMilliseconds) { AutoReset = false };
            _mStableNetworkRestoredNotificationVisibilityTimer.Elapsed += OnStableNetworkNotificationVisibilityElapsed;

            _mNetworkStatusChecker = networkStatusChecker ?? throw new ArgumentNullException(nameof(networkStatusChecker));
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless a SynchronizingObject
        /// is set, so this can clear the notification off the calling thread.
        /// </summary>
        private void OnStableNetworkNotificationVisibilityElapsed(object sender, ElapsedEventArgs e)
        {
            // Clears only the stable message. If the bad-network warning came back before the
            // timer fired, that warning is kept.
            if (Notification == _mStableNetworkRestoredNotification)
                Notification = null;
        }

        public Notification Notification
        {
            get => _mNotification;
            private set
            {
                if (value == _mNotification) return;

                _mNotification = value;
                NotificationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The state is stored first so that a later OnAppModeChanged can recompute from it.
        /// </summary>
        public void OnBadNetworkOccured(BadNetworkOccuredDTO parameters)
        {
            WarningState = parameters.WarningState;

            Notification = GetNotification();
        }

        Notification GetNotification()
        {
            // Returns null without touching the timer. A countdown still running afterwards finds
            // no stable message and does nothing.
            if (IsOffline || !_mNetworkStatusChecker.IsAvailable)
            {
                return null;
            }

            switch (WarningState)
            {
                case WarningState.Begin:
                case WarningState.On:
                    // Stops a countdown from an earlier stable message, so the warning is not
                    // followed by a stale clear.
                    _mStableNetworkRestoredNotificationVisibilityTimer.Stop();
                    return _mBadNetworkOccuredNotification;
                case WarningState.Off:
                case WarningState.End:

                    // A null current notification means no warning was on show, for example when
                    // Off arrives first or while offline, so no restored message is given.
                    if (Notification == null)
                        return null;

                    _mStableNetworkRestoredNotificationVisibilityTimer.Start();
                    return _mStableNetworkRestoredNotification;
                default:
                    // Any other enum value throws out of OnBadNetworkOccured or OnAppModeChanged
                    // before Notification is assigned. The stored state is still updated, so later
                    // calls throw too until a supported state arrives.
                    throw new NotSupportedException($"Notification Warning State: {WarningState} is not supported.");
            }
        }

        public void OnAppModeChanged(AppModeChangedDTO parameters)
        {
            // The warning state is left as it was, so returning online brings back whatever that
            // state calls for.
            IsOffline = parameters.IsOffline;

            Notification = GetNotification();
        }

        WarningState WarningState { get; set; }
        bool IsOffline { get; set; }
        public event EventHandler NotificationChanged;
    }
}
