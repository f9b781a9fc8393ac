/*
 * Creates a named folder under a root path and returns a Result.
 */
using FluentResults;

namespace WelraVik.application.Utils
{
    public interface ICreateFolderCommand
    {
        Result Create(string rootPath, string folderName);
    }
}
