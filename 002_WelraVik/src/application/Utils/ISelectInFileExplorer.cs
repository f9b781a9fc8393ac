/*
 * Selects the item at a full path in the file explorer.
 */
namespace WelraVik.application.Utils
{
    public interface ISelectInFileExplorer
    {
        void SelectInFileExplorer(string fullPath);
    }
}
