using WelraVik.Utils;

namespace WelraVik.application.FolderPicker.Commands
{
    /// <summary>
    /// Responsible for handling action when "Ok" button is clicked, exiting the folder picker common process in specific way and resulting in return of selected path to the caller process. 
    /// </summary>
    public interface IProceedCommand
    {
        /// <summary>
        /// The misspelled name is part of the contract; renaming it breaks every implementation.
        /// </summary>
        void Proceeed(string path);
    }
}
