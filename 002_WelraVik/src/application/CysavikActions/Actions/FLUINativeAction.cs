/*
 * Runs a named native functionality instead of an HTTP recipe. The constructor rejects a blank
 * functionality name. Execute looks the name up in NativeFunctionalityFactory on every call and
 * passes the engine and the reference ID to the functionality it finds.
 */
using WelraVik.application.CysavikActions.Model;
using WelraVik.Utils;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.CysavikActions.Actions
{
    public class FLUINativeAction : IPerformFLUIAction
    {
        private readonly string _mFunctionality;
        private readonly FileLevelUILangEngine _mEngine;
        private readonly Logger _mLogger;

        public FLUINativeAction(FLUILangNativeAction nativeAction, FileLevelUILangEngine engine)
        {
            _mFunctionality = nativeAction.Functionality;
            _mEngine = engine;
            _mLogger = LogHelper.GetLogger("FLUINativeAction");

            if (string.IsNullOrWhiteSpace(_mFunctionality))
            {
                throw new ArgumentException("Native action functionality cannot be null or empty", nameof(nativeAction));
            }
        }

        public async Task Execute(string referenceID)
        {
            _mLogger.Debug($"Executing native action '{_mFunctionality}' with reference ID: {referenceID}");

            // The lookup happens at execution, not at construction, so an action can be built
            // before its functionality is registered. A missing name throws
            // InvalidOperationException, and the success message is not logged.
            var functionality = NativeFunctionalityFactory.Instance.GetFunctionality(_mFunctionality);
            if (functionality == null)
            {
                throw new InvalidOperationException($"Native functionality '{_mFunctionality}' not found");
            }

            await functionality.Execute(_mEngine, referenceID);

            // Logged only after the functionality's task completes without throwing.
            _mLogger.Info($"Successfully executed native action '{_mFunctionality}' (ref: {referenceID})");
        }

        /// <summary>
        /// No stages are processed for Native actions - no http request is made here,
        /// the native functionality is called instead.
        /// </summary>
        public Task ExecuteStages(List<UrlStage> stages)
        {
            return Task.CompletedTask;
        }
    }
}
