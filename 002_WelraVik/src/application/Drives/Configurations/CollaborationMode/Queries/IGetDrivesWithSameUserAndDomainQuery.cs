/*
 * Asynchronously returns, as a bool from Any, whether a match exists for the given drive ID.
 */
using System.Threading.Tasks;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.Queries
{
    public interface IGetDrivesWithSameUserAndDomainQuery
    {
        Task<bool> Any(string driveId);
    }
}
