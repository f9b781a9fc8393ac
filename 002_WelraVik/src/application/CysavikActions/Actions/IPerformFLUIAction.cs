using WelraVik.application.CysavikActions.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.CysavikActions.Actions
{
    /// <summary>
    /// Defines the contract for executing File Level UI actions.
    /// </summary>
    public interface IPerformFLUIAction
    {
        /// <summary>
        /// Executes a FileLevelUI action based on a reference ID.
        /// </summary>
        Task Execute(string referenceID);

        /// <summary>
        /// Executes a FileLevelUI action using a custom stages list.
        /// </summary>
        Task ExecuteStages(List<UrlStage> stages);
    }
}
