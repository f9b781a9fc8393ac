/*
 * Saves one drive's collaboration settings. It loads the current settings for all drives, copies
 * the incoming per-process policies and the preferred integration onto the stored entry for
 * driveId, and then sends only that drive's merged settings through updateCollabSettings. The
 * merge edits the loaded settings object in place, and that same object seeds the cache when the
 * cache is still empty.
 */
using System.Threading.Tasks;
using WelraVik.application.CollaborationMode.Commands;
using WelraVik.application.Drives.Configurations.CollaborationMode.Queries;
using WelraVik.Cache;
using WelraVik.IPC.Models;
using WelraVik.IPC.Models.CollaborationMode;
using FluentResults;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Commands
{
    public class SaveCollaborationSettingsWELNOVELCommand : SingleWELNOVELCommandBase, ISaveCollaborationSettingsCommand
    {
        private readonly IGetCollaborationModeSettingsQuery _mGetCollaborationModeSettingsQuery;

        public SaveCollaborationSettingsWELNOVELCommand(
            IGetCollaborationModeSettingsQuery getCollaborationModeSettingsQuery,
            ICache<CollaborationModeSettings> cache)
            : base("SaveCollaborationSettingsWELNOVELCommand")
        {
            _mGetCollaborationModeSettingsQuery = getCollaborationModeSettingsQuery;

            _mCache = cache;
        }

        private const string CommandName = "updateCollabSettings";
        private readonly ICache<CollaborationModeSettings> _mCache;

        public async Task<Result> Execute(string driveId, CollaborationDriveSettings collaborationDriveSettings)
        {
            var getCollaborationModeSettingsResult =
                await _mGetCollaborationModeSettingsQuery.Get();

            if (getCollaborationModeSettingsResult.IsFailed)
            {
                // A failed load stops here and its errors are returned unchanged.
                return getCollaborationModeSettingsResult.ToResult();
            }

            var currentSettings = getCollaborationModeSettingsResult.Value;

            // Only processes already stored for the drive are updated; incoming entries whose
            // ProcessName matches none of them are ignored.
            foreach (var setting in currentSettings.DrivesSettings[driveId].Settings)
            {
                foreach (var collaborationDriveSetting in collaborationDriveSettings.Settings)
                {
                    // If several incoming entries share a process name, the last one in the list
                    // wins.
                    if (collaborationDriveSetting.ProcessName == setting.ProcessName)
                    {
                        setting.PolicyId = collaborationDriveSetting.PolicyId;
                    }
                }
            }

            // IsPreferredNotSet is copied only together with a non-null PreferredIntegration; a
            // null leaves both stored values as they were.
            if (collaborationDriveSettings.PreferredIntegration != null)
            {
                currentSettings.DrivesSettings[driveId].PreferredIntegration = collaborationDriveSettings.PreferredIntegration;
                currentSettings.DrivesSettings[driveId].IsPreferredNotSet = collaborationDriveSettings.IsPreferredNotSet;
            }

            // Initialize cache in order to get saved preferred integration even
            // if save was call on collab options before initializing cache
            if (_mCache.Data == null)
            {
                await _mCache.Set(currentSettings);
            }

            // The payload holds only this drive's settings plus its id, not the settings of the
            // other drives.
            var singleDriveCollaborationModeSettings = new CollaborationDriveSettingsWithDriveId(currentSettings.DrivesSettings[driveId])
            {
                DriveId = driveId,
            };

            // The Result of the send is returned as is.
            return await Execute(CommandName, JObject.FromObject(singleDriveCollaborationModeSettings));
        }
    }
}
