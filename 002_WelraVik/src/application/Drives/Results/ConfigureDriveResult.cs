/*
 * Outcome of a successful configure-drive save: the trimmed label, the chosen letter and the mount
 * point as resolved by the service, which is empty when none was given.
 */
namespace WelraVik.application.Drives.Results
{
	public class ConfigureDriveResult
	{
		public ConfigureDriveResult(string label, string letter, string mountPoint)
		{
			Label = label;
			Letter = letter;
			MountPoint = mountPoint;
		}

		public string Label { get; }

		public string Letter { get; }

		public string MountPoint { get; }
	}
}
