/*
 * Input for ConfigureDriveViewModelFactory.Create: the drive to configure, checked for null at
 * construction so Create can use it directly.
 */
using WelraVik.IPC.Models;

namespace WelraVik.application.Drives.Factories
{
	public class ConfigureDriveViewModelCreationParameters
	{
		public ConfigureDriveViewModelCreationParameters(Drive drive)
		{
			Drive = drive ?? throw new System.ArgumentNullException(nameof(drive));
		}

		public Drive Drive { get; }
	}
}
