using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode.OfficeClosingHandlers
{
    /// <summary>
    /// True when a dialog of the given window class was closed.
    /// </summary>
    public interface IReadOnlyDialogHandler
    {
        /// <summary>
        /// Try to load and close dialog that related to file which is closing in read easy.
        /// </summary>
        Task<bool> CloseReadOnlyDialogs(string dialogClassName);
    }
}
