/*
 * Carries the drive id that the factory passes into a new CollaborationSettingsViewModel,
 * rejecting a null or empty id as soon as the parameters are built.
 */
namespace WelraVik.application.Drives.Configurations.CollaborationMode.Factories
{
    public class CollaborationSettingsViewModelCreationParameters
    {
        public CollaborationSettingsViewModelCreationParameters(string driveId)
        {            
            if (string.IsNullOrEmpty(driveId))
            {
                throw new System.ArgumentException($"'{nameof(driveId)}' cannot be null or empty.", nameof(driveId));
            }

            DriveId = driveId;
        }

        public string DriveId { get; }
    }
}
