using System;
using System.IO;
using FluentResults;
using WelraVik.application.FolderPicker.Errors;
using WelraVik.application.Utils;
using WelraVik.Properties;

namespace WelraVik.application.FolderPicker.Commands
{
    /// <summary>
    /// Creates the folder chosen in the picker's new-folder dialog on the drive; a refused name
    /// or a failure comes back as an error whose message the dialog shows.
    /// </summary>
    public class CreateFolderCommand : ICreateFolderCommand
    {
        public Result Create(string rootPath, string folderName)
        {
            if (string.IsNullOrWhiteSpace(folderName))
            {
                return Result.Fail(new FolderNameCannotBeEmptyError());
            }

            // Windows also refuses names that end with a dot or a space.
            if (folderName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || folderName.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0
                || folderName.EndsWith(".") || folderName.EndsWith(" "))
            {
                return Result.Fail(new FolderNameInvalidCharactersError());
            }

            var path = Path.Combine(rootPath, folderName);
            try
            {
                if (Directory.Exists(path) || File.Exists(path))
                {
                    return Result.Fail(new Error(string.Format(Resources.FolderPickerFolderAlreadyExists_Message, folderName)));
                }

                Directory.CreateDirectory(path);
                return Result.Ok();
            }
            catch (Exception e)
            {
                return Result.Fail(new Error(e.Message).CausedBy(e));
            }
        }
    }
}
