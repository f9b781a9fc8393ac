/*
 * Contract for computing a folder's total size in bytes as a Result.
 */
using FluentResults;

namespace WelraVik.application.Utils
{
    public interface IFolderSizeCalculator
    {
        Result<ulong> Calculate(string path);
    }
}
