/*
 * FluentResults error whose message ends with the id of the drive that is not connected.
 */
using FluentResults;

namespace WelraVik.application.Common.Errors
{
    public class DriveIsNotConnectedError : Error
    {
        public DriveIsNotConnectedError(string driveId) : base("Drive is not connected. Drive Id: " + driveId)
        {

        }
    }
}
