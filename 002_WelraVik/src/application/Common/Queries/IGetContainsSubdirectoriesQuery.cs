/*
 * Answers whether a root path has subdirectories, as a bool inside a Result.
 */
using FluentResults;

namespace WelraVik.application.Common.Queries
{
    public interface IGetContainsSubdirectoriesQuery
    {
        Result<bool> Get(string rootPath);
    }
}
