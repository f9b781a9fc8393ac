/*
 * Runs the recipe through GetURL and opens the resulting handoff URL with
 * ProcessUtils.StartBrowserProcess; any network, header or stage exception from GetURL propagates,
 * and then no browser is started.
 */
using WelraVik.application.CysavikActions.Model;
using WelraVik.Utils;
using System.Net.Http;
using System.Threading.Tasks;
using WelraVik.IPC.Queries;

namespace WelraVik.application.CysavikActions.Actions
{
    public class FLUIBrowserAction : FLUIBaseURLAction, IPerformFLUIAction
    {
        public FLUIBrowserAction(FLUILangRecipe recipe, FileLevelUILangEngine engine, IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery, HttpClientHandler httpClientHandler = null)
            : base(recipe, engine, getCauAvailabilityWELNOVELQuery, httpClientHandler) { }

        public async Task Execute(string referenceID)
        {
            string handoff = await GetURL();
            ProcessUtils.StartBrowserProcess(handoff);
        }
    }
}
