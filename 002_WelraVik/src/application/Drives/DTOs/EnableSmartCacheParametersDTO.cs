/*
 * Carries the drive whose smart cache is to be enabled; the constructor rejects a null drive with
 * ArgumentNullException.
 */
using WelraVik.IPC.Models;

namespace WelraVik.application.Drives.DTOs
{
	public class EnableSmartCacheParametersDTO
	{
		public EnableSmartCacheParametersDTO(Drive drive)
		{
			Drive = drive ?? throw new System.ArgumentNullException(nameof(drive));
		}

		public Drive Drive { get; }
	}
}
