/*
 * Computes an int length for a path, inside a Result that can report failure.
 */
using FluentResults;

namespace WelraVik.application.FolderPicker.Services
{
    public interface IFolderNameLengthCalculator
    {
        Result<int> Calculate(string path);
    }
}
