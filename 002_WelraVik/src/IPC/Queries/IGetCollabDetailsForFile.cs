/*
 * Gets collaboration details for one file, given its local path including the file name, inside a
 * Result.
 */
using WelraVik.IPC.Models.CollaborationMode;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetCollabDetailsForFile
    {
        Task<Result<CollabDetailsForFile>> Get(string localFileNameWithPath);
    }
}
