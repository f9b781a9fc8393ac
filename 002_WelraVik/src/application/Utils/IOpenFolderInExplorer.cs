/*
 * Opens a folder path in the file explorer, with no return value.
 */
namespace WelraVik.application.Utils
{
    public interface IOpenFolderInExplorer
    {
        void Open(string path);
    }
}
