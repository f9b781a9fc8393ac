/*
 * Contracts for reading a shortcut file's target and raw contents, rewriting its target, and
 * fixing Cysavik shortcuts across the user profile.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.FileUtils.Shortcuts
{
    public interface IShortcut
    {
        string FilePath { get; }

        Result<string> GetTargetPath();

        Result<ShortcutBinaryData> GetShortcutBinaryContents();

        Result UpdateTargetPath(string newTargetPath);
    }

    internal interface IShortcutTargetFixer
    {
        Task FixAllCysavikShortcutsInUserProfile();
    }
}
