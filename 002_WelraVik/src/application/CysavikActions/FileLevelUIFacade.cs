/*
 * Presents the file-level actions menu for a selection. It takes the menu structure cached for the
 * invoking user and domain, evaluates it against a freshly built context object, and then shows
 * the resulting actions in a non-blocking dialog or posts an error popup. Structures for every
 * user/domain pair of the connected drives are loaded in the background at construction, and again
 * whenever the structure provider reports a file change. They go into one dictionary guarded by a
 * lock. GetStructure reads that cache and reloads everything once on a miss. One language engine
 * is shared by all calls, and each invocation overwrites its translations and context object
 * before the adapter uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Common.Dialog;
using WelraVik.application.CysavikActions.Actions;
using WelraVik.application.CysavikActions.Adapters;
using WelraVik.application.CysavikActions.CustomRenderers;
using WelraVik.application.CysavikActions.Model;
using WelraVik.application.CysavikActions.Services;
using WelraVik.application.CysavikActions.ViewModels;
using WelraVik.application.UIMessages;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using FluentResults;

namespace WelraVik.application.CysavikActions {
    public class FileLevelUIFacade: IFileLevelUIFacade {
        private readonly NLog.Logger _mLogger;
        /// <summary>
        /// Created here rather than injected.
        /// </summary>
        private readonly IApplicationTabNavigator _mApplicationTabNavigator = new ApplicationLevelUI.Services.ApplicationTabNavigator();

        /// <summary>
        /// Shared by every ShowFileLevelUI call; its state is set per invocation.
        /// </summary>
        private FileLevelUILangEngine _mEngine;
        /// <summary>
        /// Guards only _mStructureDict, which background loads and menu requests touch at the same
        /// time.
        /// </summary>
        private object _mStructureSyncObject = new object();
        /// <summary>
        /// Keyed by (userName, domain); each value is the latest structure that loaded without
        /// error.
        /// </summary>
        private Dictionary<Tuple<string, string>, FileLevelUIStructure> _mStructureDict;
        
        private readonly IDispatcher _mDispatcher;
        private readonly IDialogService _mDialogService;
        private readonly IFLUIStructureProvider _mFLUIStructureProvider;
        private readonly IFactory<Task<IFileLevelUIContextObject>, ShowCysavikActionsMenuEventArgs> _mFLUIContextObjectFactory;
        private readonly IGetConnectedDrivesWELNOVELQuery _mConnectedDrivesQuery;
        private readonly IUIMessagesFacade _mUIMessagesFacade;
        private readonly MediaInfo.IMediaMetadataService _mMediaMetadataService;
        private readonly IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityWELNOVELQuery;

        public FileLevelUIFacade(
            IDispatcher dispatcher, 
            IDialogService dialogService, 
            IFLUIStructureProvider FLUIStructureProvide,
            IFactory<Task<IFileLevelUIContextObject>, ShowCysavikActionsMenuEventArgs> fluiContextObjectFactory,
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
            IUIMessagesFacade messagesFacade,
            MediaInfo.IMediaMetadataService mediaMetadataService,
            IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery,
            Action<MediaInfo.Presentation.MediaInfoDialogViewModel> showMediaInfoDialog)
        {
            _mLogger = LogHelper.GetLogger("FileLevelUIFacade");
            _mEngine = new FileLevelUILangEngine(false);
            _mStructureDict = new Dictionary<Tuple<string, string>, FileLevelUIStructure>();
            
            // Every dependency except the connected-drives query is null-checked.
            _mDispatcher = dispatcher ?? throw new ArgumentNullException("dispatcher");
            _mDialogService = dialogService ?? throw new ArgumentNullException("dialogService");
            _mFLUIStructureProvider = FLUIStructureProvide ?? throw new ArgumentNullException("FLUIStructureProvide");
            _mFLUIContextObjectFactory = fluiContextObjectFactory ?? throw new ArgumentNullException("fluiContextObjectFactory");
            _mConnectedDrivesQuery = getConnectedDrivesWELNOVELQuery;
            _mUIMessagesFacade = messagesFacade ?? throw new ArgumentNullException("messagesFacade");
            _mMediaMetadataService = mediaMetadataService ?? throw new ArgumentNullException("mediaMetadataService");
            _mGetCauAvailabilityWELNOVELQuery = getCauAvailabilityWELNOVELQuery ?? throw new ArgumentNullException("getCauAvailabilityWELNOVELQuery");
            
            if (showMediaInfoDialog == null)
                throw new ArgumentNullException("showMediaInfoDialog");
            
            // Register custom renderers once at construction
            if (!CustomRendererFactory.Instance.IsRegistered("media-info")) {
                CustomRendererFactory.Instance.Register(new MediaInfoCustomRenderer(
                    _mMediaMetadataService, _mDispatcher, showMediaInfoDialog, _mConnectedDrivesQuery));
            }
            if (!CustomRendererFactory.Instance.IsRegistered("selection-info")) {
                CustomRendererFactory.Instance.Register(new SelectionInfoCustomRenderer());
            }

            // Load all structures at the start
            Task.Run(async () => await LoadFLUIStructureFromFile());

            // When file changes, reload all structures
            _mFLUIStructureProvider.FileChanged +=
                async (_, __) => {
                    // Any change reloads every pair, not only the file that changed.
                    await LoadFLUIStructureFromFile();
                };
        }

        /// <summary>
        /// Reloads the structure for each user/domain pair found on the connected drives. Pairs are
        /// fetched one after another, and only successful results reach the cache.
        /// </summary>
        private async Task LoadFLUIStructureFromFile() {
            // Build the set of (userName, domain) pairs from mounted drives.
            var userDomainPairs = UCUtils.GetUserOnDomainDrivesSet(await _mConnectedDrivesQuery.Get());
            
            foreach (var pair in userDomainPairs) {
                var userName = pair.Item1;
                var domain = pair.Item2;
                var structureResult = await _mFLUIStructureProvider.Get(userName, domain);
                
                // A failed read keeps whatever structure an earlier load stored for this pair.
                if (structureResult.IsFailed) {
                    _mLogger.Error($"Could not read Menu_{userName}_{domain}.json file. Error: {string.Join(", ", structureResult.Errors.Select(o => o.Message).ToList())}");
                } else {
                    _mLogger.Info($"Loaded file Menu_{userName}_{domain}.json");
                    lock (_mStructureSyncObject) {
                        var key = Tuple.Create(userName, domain);
                        // Entries for pairs whose drives are no longer connected are never
                        // removed.
                        if (_mStructureDict.ContainsKey(key)) {
                            _mStructureDict[key] = structureResult.Value;
                        } else {
                            _mStructureDict.Add(key, structureResult.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached structure for the pair, or reloads all pairs once and checks again.
        /// The lock cannot be held across await, so it is taken twice, and two callers that miss at
        /// the same time may both reload.
        /// </summary>
        private async Task<FileLevelUIStructure> GetStructure(string userName, string domain) {
            Tuple<string, string> key = Tuple.Create(userName, domain);
            
            lock (_mStructureSyncObject) {
                if (_mStructureDict.ContainsKey(key)) {
                    return _mStructureDict[key];
                }
            }
            
            _mLogger.Debug("File-Level UI structure was not loaded properly during initialization. Lazy loading now.");
            await LoadFLUIStructureFromFile();
            
            lock (_mStructureSyncObject) {
                // Null when no connected drive gives this pair or its file failed to load.
                return _mStructureDict.ContainsKey(key) ? _mStructureDict[key] : null;
            }
        }

        /// <summary>
        /// Resolves the structure, evaluates it for this selection and shows the dialog, or logs an
        /// event and posts a popup when there is no structure or no action.
        /// </summary>
        public async Task ShowFileLevelUI(ShowCysavikActionsMenuEventArgs eventArgs) {
            var userAndDomain = Tuple.Create(eventArgs.UserName, eventArgs.Domain);
            _mLogger.Debug("User:" + userAndDomain.Item1 + ", Domain:" + userAndDomain.Item2);
            
            var structure = await GetStructure(eventArgs.UserName, eventArgs.Domain);
            if (structure == null) {
                LogEventHelper.LogEvent("file_level_ui", "failed_to_present_menu", eventArgs.DriveID,
                    new Newtonsoft.Json.Linq.JObject(new Newtonsoft.Json.Linq.JProperty("reason", "no_items_for_selection")),
                    TimeSpan.FromSeconds(0.25));
                // Post user message and exit.
                await ShowUserPopup("CysavikActionsBrokenStructure_Message");
                _mLogger.Error("File-level UI structure is empty. Will not display Cysavik Actions.");
                return;
            }
            
            // Translations and the context object must both be set before the adapter is built,
            // because the conversion evaluates the structure through this shared engine.
            _mEngine.Translations = structure.Translations;
            _mEngine.ContextObject = await _mFLUIContextObjectFactory.Create(eventArgs);
            
            var adapter = new FileLevelUIAdapter(_mEngine, _mGetCauAvailabilityWELNOVELQuery, null, null, _mApplicationTabNavigator);
            List<CysavikActionViewModelBase> actions = adapter.ToCysavikActionViewModels(structure);
            
            // Separators and selection-info headers are not actions. For example, [header,
            // separator, Open] counts 1 and [header, separator] counts 0. A null list also counts
            // 0.
            var realActionCount = actions?.Count(item =>
                !(item is CysavikActionSeparatorViewModel) &&
                !(item is SelectionInfoHeaderViewModel)) ?? 0;
            if (realActionCount == 0) {
                LogEventHelper.LogEvent("file_level_ui", "failed_to_present_menu", eventArgs.DriveID,
                    new Newtonsoft.Json.Linq.JObject(new Newtonsoft.Json.Linq.JProperty("reason", "no_actions_for_selection")),
                    TimeSpan.FromSeconds(0.25));
                // Post user message and exit instead of pointlessly showing only separators.
                await ShowUserPopup("CysavikActions_selected_item_without_action_Message");
                _mLogger.Error($"No actions to display for {eventArgs.Items?.FirstOrDefault()?.Path}. Returning.");
                return;
            }

            // The dialog view model is created and shown through the dispatcher rather than on the
            // calling thread.
            await _mDispatcher.Invoke(() => _mDialogService.ShowNoBlockingDialog(new CysavikActionsDialogViewModel(eventArgs.DriveID, actions, _mUIMessagesFacade)));
        }

        /// <summary>
        /// Posts a non-dialog message with the given text resource under the shared actions error
        /// title.
        /// </summary>
        private async Task ShowUserPopup(string messageResourceName) {
            await _mUIMessagesFacade.Post(new PostUIMessageEventData {
                IsDialog = false,
                MessageId = new MessageId {ResourceName = messageResourceName},
                TitleId =  new MessageId {ResourceName = "CysavikActionsError_Title"}
            });
        }
    }
}
