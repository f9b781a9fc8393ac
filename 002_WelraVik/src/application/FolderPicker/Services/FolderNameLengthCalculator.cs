/*
 * Works out how many characters a folder name may take under a path by subtracting the full path
 * length from a fixed limit of 246.
 */
using FluentResults;
using WelraVik.application.FolderPicker.Errors;
using System.IO;

namespace WelraVik.application.FolderPicker.Services
{
    public class FolderNameLengthCalculator : IFolderNameLengthCalculator
    {
        public Result<int> Calculate(string path)
        {
            const int maxPathLength = 246;
            // For example, a full path of 200 characters leaves 46, while a path of 246 or more
            // characters fails.
            int maxNameLength = maxPathLength - System.IO.Path.GetFullPath(path).Length;

            if (maxNameLength <= 0)
                return Result.Fail(new FolderPickerPathLengthLimitReachedError());

            return Result.Ok(maxNameLength);
        }
    }
}
