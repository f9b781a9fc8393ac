/*
 * Checks asynchronously whether a folder path exists and returns the answer as a bool inside a
 * Result.
 */
using FluentResults;
using System.Threading.Tasks;
namespace WelraVik.application.ConnectedFolders.Services;

public interface IFolderExistsChecker
{
    Task<Result<bool>> Exists(string path);
}
