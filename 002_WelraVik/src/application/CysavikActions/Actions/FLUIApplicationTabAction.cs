/*
 * Opens an application tab with content built from a FLUILangApplicationTabAction. The constructor
 * captures the target ID, endpoint payload and loading parameters, and rejects a blank target.
 * Execute resolves the endpoint and then each loading parameter. A recipe payload runs its HTTP
 * stages through the nested RecipeResolver, and an inline payload is evaluated as an expression.
 * The results, with the context's invocation arguments, go to the navigator. All resolution
 * happens before the navigator is checked, so recipe requests still run when no navigator was
 * supplied.
 */
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using NLog;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using WelraVik.Utils;

namespace WelraVik.application.CysavikActions.Actions
{
    /// <summary>
    /// Action that loads a resolved endpoint and its loading parameters into the application tab
    /// named by `targetID`.
    /// </summary>
    public class FLUIApplicationTabAction : IPerformFLUIAction
    {
        private readonly string _mTargetID;
        private readonly FLUILangEndpointPayload _mEndpoint;
        private readonly List<FLUILangActionLoadingParameter> _mLoadingParameters;
        private readonly FileLevelUILangEngine _mEngine;
        private readonly IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityWELNOVELQuery;
        private readonly HttpClientHandler _mHttpClientHandler;
        private readonly IApplicationTabNavigator _mNavigator;
        private readonly Logger _mLogger;

        public FLUIApplicationTabAction(
            FLUILangApplicationTabAction action,
            FileLevelUILangEngine engine,
            IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery,
            IApplicationTabNavigator navigator,
            HttpClientHandler httpClientHandler = null)
        {
            _mTargetID = action.TargetID;
            _mEndpoint = action.Endpoint;
            // A missing parameter list becomes empty, so the loop in Execute simply does nothing.
            _mLoadingParameters = action.LoadingParameters ?? new List<FLUILangActionLoadingParameter>();
            _mEngine = engine;
            _mGetCauAvailabilityWELNOVELQuery = getCauAvailabilityWELNOVELQuery;
            _mHttpClientHandler = httpClientHandler;
            _mNavigator = navigator;
            _mLogger = LogHelper.GetLogger("FLUIApplicationTabAction");

            // The check runs after the fields are assigned; a null, empty or whitespace-only
            // targetID makes construction throw.
            if (string.IsNullOrWhiteSpace(_mTargetID))
                throw new System.ArgumentException("application-tab action requires a targetID", nameof(action));
        }

        public async Task Execute(string referenceID)
        {
            // Without an endpoint payload the navigator is still called, with a null endpoint.
            string endpoint = _mEndpoint != null ? await ResolvePayload(_mEndpoint) : null;

            var loadingParameters = new List<KeyValuePair<string, string>>();
            foreach (FLUILangActionLoadingParameter parameter in _mLoadingParameters)
            {
                string value = await ResolvePayload(parameter.Payload);
                // Null comes from a null payload, an expression that evaluates to null, or a
                // recipe whose handoff evaluates to null; such parameters are dropped and the rest
                // keep their order.
                if (value == null)
                {
                    _mLogger.Warn($"Skipping application-tab loading parameter '{parameter.Name}' - no string value.");
                    continue;
                }
                loadingParameters.Add(new KeyValuePair<string, string>(parameter.Name, value));
            }

            if (_mNavigator == null)
            {
                _mLogger.Error($"No application-tab navigator available; cannot open tab '{_mTargetID}'.");
                return;
            }

            await _mNavigator.LoadCustomPayloadForTab(
                _mTargetID, endpoint, loadingParameters, _mEngine.ContextObject.InvocationArgs);
        }

        /// <summary>
        /// No HTTP stages execute for this action.
        /// </summary>
        public Task ExecuteStages(List<UrlStage> stages) => Task.CompletedTask;

        /// <summary>
        /// Resolves the payload either through its recipe or by evaluating its inline expression.
        /// </summary>
        private async Task<string> ResolvePayload(FLUILangEndpointPayload payload)
        {
            if (payload == null)
                return null;

            if (payload.IsRecipe)
            {
                var recipe = new RecipeResolver(payload.Recipe, _mEngine, _mGetCauAvailabilityWELNOVELQuery, _mHttpClientHandler);
                return await recipe.GetURL();
            }

            // The evaluated object is turned into text with ToString, so a non-string result such
            // as a number still becomes a usable value.
            return _mEngine.Eval(payload.Expression)?.ToString();
        }

        /// <summary>
        /// Resolves a recipe through the base URL action.
        /// </summary>
        private sealed class RecipeResolver : FLUIBaseURLAction
        {
            /// <summary>
            /// FLUIBaseURLAction is abstract, so this empty subclass only reuses its stage
            /// execution and handoff evaluation; a new resolver is created for each recipe payload,
            /// and with it a new default handler when none was given.
            /// </summary>
            public RecipeResolver(FLUILangRecipe recipe, FileLevelUILangEngine engine, IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery, HttpClientHandler httpClientHandler)
                : base(recipe, engine, getCauAvailabilityWELNOVELQuery, httpClientHandler)
            { }
        }
    }
}
