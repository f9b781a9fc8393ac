/*
 * Finds the connected drive that holds a given path: it fetches the current drive list, takes the
 * first character of the path's root, and returns the single drive whose letter contains that
 * character, as a Result.
 */
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using FluentResults;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace WelraVik.application.Settings.Queries
{
	public class GetDriveQuery : IGetDriveQuery
	{
		private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;

		public GetDriveQuery(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
		{
			_mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
		}

		public async Task<Result<Drive>> Get(string path)
		{
			try
			{
				IReadOnlyCollection<Drive> driveList = await _mGetConnectedDrivesWELNOVELQuery.Get();
				// A relative path has an empty root, so Substring throws; the catch below turns
				// that, and a second matching drive in SingleOrDefault, into a failed Result
				// carrying the exception message.
				string driveLetter = Path.GetPathRoot(path).Substring(0, 1);
				if (driveList.SingleOrDefault((Drive _drive) => _drive.Letter.Contains(driveLetter)) is Drive drive)
				{
					return Result.Ok(drive);
				}
				return Result.Fail("Could not find drive for path: " + path);
			}
			catch (Exception e)
			{
				return Result.Fail(e.Message);
			}
		}
	}
}
