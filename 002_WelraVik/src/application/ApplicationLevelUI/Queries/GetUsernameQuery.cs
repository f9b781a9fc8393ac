/*
 * Resolves a username by scanning the connected drives for one whose user id and domain both equal
 * the inputs, returning the first match as a successful result.
 */
using System.Linq;
using System.Threading.Tasks;

using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;

using FluentResults;

namespace WelraVik.application.ApplicationLevelUI.Queries
{
    internal class GetUsernameQuery : IGetUsernameQuery
    {
        private IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesQUery;
        public GetUsernameQuery(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesQuery)
        {
            _mGetConnectedDrivesQUery = getConnectedDrivesQuery;
        }
        public async Task<Result<string>> GetUsername(long userID, string actualCysavikDomain)
        {
            // A null query, null drive list, no matching drive, or any exception during the lookup
            // all end in the same failed result below.
            if (_mGetConnectedDrivesQUery != null)
            {
                try
                {
                    var drives = await _mGetConnectedDrivesQUery.Get();
                    if (drives != null)
                    {
                        foreach (Drive drive in drives)
                        {
                            if (drive.UserID == userID && drive.ActualCysavikDomain == actualCysavikDomain)
                            {
                                return drive.Username.ToResult();
                            }
                        }
                    }
                }
                catch { /* Ignore */ }
            }
            return Result.Fail("Could not get the username from drives");
        }
    }
}
