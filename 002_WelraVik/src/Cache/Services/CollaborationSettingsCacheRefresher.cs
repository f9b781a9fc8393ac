/*
 * Clears the collaboration mode settings cache whenever drives change, but only after the app has
 * seen the WELNOVEL service start message. Three paths lead here: app messages, the pipe's
 * connected-drives event, and OnNext from an observed DriveConfiguredDTO source. The last two
 * share ConnectedDrivesChange.
 */
using System;
using System.Threading.Tasks;
using WelraVik.application.Drives;
using WelraVik.IPC;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.Utils.MessageMediators;

namespace WelraVik.Cache.Services
{
    public class CollaborationSettingsCacheRefresher: IObserver<DriveConfiguredDTO> 
    {
        private readonly ICache<CollaborationModeSettings> _mCollaborationModeSettingsCache;
        private readonly IMessageCracker<AppMessage> _mMessageCracker;
        /// <summary>
        /// Starts false, so drive changes before the service starts are ignored; nothing here sets
        /// it back to false.
        /// </summary>
        private bool _mWelnovelServiceStarted;

        public CollaborationSettingsCacheRefresher(ICache<CollaborationModeSettings> collaborationModeSettingsCache, IMessageMediator appMessageMediator, IMessageCracker<AppMessage> messageCracker)
        {
            _mCollaborationModeSettingsCache = collaborationModeSettingsCache;
            _mMessageCracker = messageCracker;
            appMessageMediator.MessageReceived += async (message) => await ReadMessage(message);
            PipeEventManager.ConnectedDrivesChangedEvent += async (_) => await ConnectedDrivesChange();
        }

        private async Task ConnectedDrivesChange()
        {
            if (!_mWelnovelServiceStarted)
            {
                return;
            }

            await _mCollaborationModeSettingsCache.ClearCache();
        }

        private async Task ReadMessage(string message)
        {
            var parsedMessage = _mMessageCracker.CrackMessage(message);
            if (parsedMessage.Message == "WELNOVELServiceStarted")
            {
                _mWelnovelServiceStarted = true;
                // The start message also clears the cache, so settings cached before the service
                // was up are dropped.
                await _mCollaborationModeSettingsCache.ClearCache();
            }
        }

        public async void OnNext(DriveConfiguredDTO value)
        {
            await ConnectedDrivesChange();
        }

        /// <summary>
        /// Errors and completion from the observed source are ignored.
        /// </summary>
        public void OnError(Exception error) { }

        public void OnCompleted() { }
    }
}
