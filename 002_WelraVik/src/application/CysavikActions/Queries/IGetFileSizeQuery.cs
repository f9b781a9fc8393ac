/*
 * Returns a size as a long for a path, inside a Result that can report failure instead.
 */
using FluentResults;

namespace WelraVik.application.CysavikActions.Queries
{
    public interface IGetFileSizeQuery
    {
        Result<long> Get(string path);
    }
}
