/*
 * Declares one awaitable operation that loads a custom payload for a tab, given a target ID, an
 * endpoint and the menu event context.
 */
using WelraVik.IPC.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.CysavikActions.Actions
{
    public interface IApplicationTabNavigator
    {
        /// <summary>
        /// Loading parameters come as an ordered list of pairs rather than a dictionary, so keys
        /// may repeat and their order is kept.
        /// </summary>
        Task LoadCustomPayloadForTab(string targetID, string endpoint, IReadOnlyList<KeyValuePair<string, string>> loadingParameters, ShowCysavikActionsMenuEventArgs context);
    }
}
