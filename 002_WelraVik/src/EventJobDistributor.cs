/*
 * Receives JSON-serialized notifications from the named-pipe event manager, turns each into calls
 * on collaboration, connected-folder, critical-error, file-level UI and network-status components,
 * and logs any failure instead of letting it propagate. Each handler follows the same path:
 * deserialize the payload into a typed WELNOVELCommandReturn, validate it, map the event arguments
 * to a parameter DTO where needed, then invoke the target. UI work is marshalled through the WPF
 * application dispatcher. Two pieces of state are shared across handlers: a set of collaboration
 * events already in flight, used to drop repeats while the first copy is still being handled, and
 * a map of open share-link windows keyed by their file paths.
 */
using WelraVik.application.CollaborationMode;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.ConnectedFolders;
using WelraVik.application.ConnectedFolders.DTOs;
using WelraVik.application.CriticalErrorDialogs;
using WelraVik.application.CysavikActions;
using WelraVik.application.Notifications.NotificationProviders;
using WelraVik.application.Notifications.DTOs;
using WelraVik.IPC;
using static WelraVik.IPC.WELNOVELCommands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Models.AIEventArgs;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.IPC.Models.CollaborationMode.Limitations;
using WelraVik.IPC.Models.Share;
using WelraVik.Utils;
using WelraVik.View.AI;
using WelraVik.View.Links;
using FluentResults;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace WelraVik
{
    /// <summary>
    /// This class routes pipe events from the sync service to the UI facades. Each handler
    /// deserializes an WELNOVELCommandReturn, drops the event if Data is null or ReturnCode is non-zero,
    /// and logs failures instead of rethrowing.
    /// </summary>
    public class EventJobDistributor
    {
        private readonly Logger _mLogger;
        /// <summary>
        /// Collaborators are supplied once through the constructor and kept for the life of the
        /// object. The collaboration, critical-error and taskbar calls go through the UI
        /// dispatcher, while the connected-folder, file-level and network-provider calls are made
        /// directly.
        /// </summary>
        private readonly ICollaborationModeFacade _mCollaborationModeFacade;
        private readonly IConnectedFolderFacade _mConnectedFolderFacade;
        private readonly ICriticalErrorsFacade _mCriticalErrorsFacade;
        private readonly IFileLevelUIFacade _mFileLevelUIFacade;
        private readonly BadNetworkNotificationProvider _mBadNetworkNotificationProvider;
        private readonly global::App.TaskbarVM _mTaskbarViewModel;

        /// <summary>
        /// Holds collaboration events from the moment a handler accepts them until that handler's
        /// finally block runs. A second event that the set considers equal is rejected while the
        /// first is still present. Whether two separately deserialized payloads count as equal
        /// depends on the equality that CollaborationEventArgsBase and its subclasses define.
        /// </summary>
        private HashSet<CollaborationEventArgsBase> _mCurrentlyProcessedEvents = new HashSet<CollaborationEventArgsBase>();

        /// <summary>
        /// Maps the "|"-joined path list of a share request to its open window, so a repeated
        /// request brings that window forward instead of opening a second one. It is read and
        /// written only inside Dispatcher.Invoke callbacks, so all access happens on the UI thread.
        /// </summary>
        private Dictionary<string, Window> _mActiveShareLinkWindows = new();


        /// <summary>
        /// Stores the injected collaborators and then subscribes to the pipe events, so every
        /// handler below becomes live as soon as construction finishes.
        /// </summary>
        public EventJobDistributor(ICollaborationModeFacade collaborationModeFacade,
            IConnectedFolderFacade connectedFolderFacade, ICriticalErrorsFacade criticalErrorsFacade,
            IFileLevelUIFacade fileLevelUIFacade, BadNetworkNotificationProvider badNetworkNotificationProvider,
            global::App.TaskbarVM taskbarViewModel)
        {
            _mLogger = LogHelper.GetLogger("EventJobDistributor");
            _mCollaborationModeFacade = collaborationModeFacade;
            _mConnectedFolderFacade = connectedFolderFacade;
            _mCriticalErrorsFacade = criticalErrorsFacade;
            _mFileLevelUIFacade = fileLevelUIFacade;
            _mBadNetworkNotificationProvider = badNetworkNotificationProvider;
            _mTaskbarViewModel = taskbarViewModel;
            // Subscription comes after every field assignment, so an event raised the moment a
            // handler is attached already finds all collaborators set.
            SubsribeToEvents();
        }

        /// <summary>
        /// These are static events on PipeEventManager. Each constructed instance adds its own set
        /// of handlers, so two instances would both react to every event. The static subscriptions
        /// also keep this instance reachable for as long as they are held.
        /// </summary>
        void SubsribeToEvents()
        {
            PipeEventManager.ShowStartCollaborationEvent += PipeEventManager_ShowStartCollaborationEvent;
            PipeEventManager.ShowJoinCollaborationEvent += PipeEventManager_ShowJoinCollaborationEvent;
            PipeEventManager.DisconnectConnectedFolder += PipeEventManager_DisconnectConnectedFolder;
            PipeEventManager.ConnectConnectedFolder += PipeEventManager_ConnectConnectedFolder;

            PipeEventManager.OnCollaborationStartEvent += PipeEventManager_OnCollaborationStartEvent;
            PipeEventManager.OnCollaborationLimitEvent += PipeEventManager_OnCollaborationLimitEvent;
            PipeEventManager.OnCollaborationFileCloseRequestedEvent +=
                PipeEventManager_OnCollaborationFileCloseRequestedEvent;
            PipeEventManager.UnstableNetworkEvent += PipeEventManager_UnstableNetwork;
            PipeEventManager.ProxySettingsChangedEvent += PipeEventManager_ProxySettingsChanged;
            PipeEventManager.AppModeChanged += PipeEventManager_AppModeChanged;
            PipeEventManager.ShowStartCollaborationWithoutDefaultAppEvent +=
                PipeEventManager_ShowStartCollaborationWithoutDefaultAppEvent;
            PipeEventManager.ShowJoinCollaborationWithoutDefaultAppEvent +=
                PipeEventManager_ShowJoinCollaborationWithoutDefaultAppEvent;
            PipeEventManager.OpenAskAIEvent += PipeEventManager_OpenAskAIEvent;
            PipeEventManager.ShowCysavikActionsMenuEvent += PipeEventManager_ShowCysavikActionsMenuEvent;
            PipeEventManager.OpenShareLinkWindowEvent += PipeEventManager_ShareLinkEvent;
            PipeEventManager.ShowCBFSMountingErrorEvent += PipeEventManager_ShowCBFSMountingErrorEvent;
            PipeEventManager.ShowWidgetWindowEvent += PipeEventManager_ShowALUIWindowEvent;
        }

        /// <summary>
        /// Turns the mode string reported by the service into an offline/online flag for the
        /// bad-network notification provider. Any exception from the string conversion or from the
        /// provider is logged by its message only.
        /// </summary>
        void PipeEventManager_AppModeChanged(string parameters)
        {
            WELNOVELCommandReturn<AppModeChangedEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<AppModeChangedEventArgs>>(parameters);
            // Data is checked before ReturnCode, so a reply that carries a non-zero code and no
            // Data is logged as a deserialization failure rather than with its error code.
            if (welnovelCommandParameters?.Data == null)
            {
                var error = "Failed deserializing data from appModeChangedEvent";
                _mLogger.Error(error);
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            AppModeChangedEventArgs data = welnovelCommandParameters.Data;
            try
            {
                // The mode goes through two steps: fromString parses the raw string, isOffline
                // reduces the parsed value to a boolean, and AppModeChangedDTO wraps that boolean.
                this._mBadNetworkNotificationProvider.OnAppModeChanged(
                    new AppModeChangedDTO(AppModeEnumMethods.isOffline(AppModeEnumMethods.fromString(data.Mode))));
            }
            catch (Exception e)
            {
                _mLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Reacts to a proxy change by resetting the WebView2 environment and reapplying the Cef
        /// proxy. Only the return code is inspected; the payload itself is never read.
        /// </summary>
        void PipeEventManager_ProxySettingsChanged(string parameters)
        {
            WELNOVELCommandReturn<object>? welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<object>>(parameters);
            // A null deserialization result also takes this branch, because null compared with 0
            // through the null-conditional operator is "not equal". The warning then prints an
            // empty code.
            if (welnovelCommandParameters?.ReturnCode != 0)
            {
                _mLogger.Warn(
                    $"proxySettingsChangedEvent: non-zero return code {welnovelCommandParameters?.ReturnCode}, skipping proxy update");
                return;
            }

            // The WebView2 environment is invalidated first and the Cef proxy is applied second.
            // Both calls run on the thread that raised the event, not through the dispatcher.
            UCUtils.InvalidateWebView2Environment();
            UCUtils.ApplyCefProxyAsync();
        }

        /// <summary>
        /// Forwards the service's network warning state to both the notification provider and the
        /// taskbar view model, unchanged.
        /// </summary>
        void PipeEventManager_UnstableNetwork(string parameters)
        {
            WELNOVELCommandReturn<UnstableNetworkEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<UnstableNetworkEventArgs>>(parameters);
            if (welnovelCommandParameters?.Data == null)
            {
                var error = "Failed deserializing data from unstableNetworkEvent";
                _mLogger.Error(error);
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            UnstableNetworkEventArgs data = welnovelCommandParameters.Data;
            try
            {
                // Both calls share one try block, so if the provider throws, the taskbar view
                // model is not updated for this event.
                this._mBadNetworkNotificationProvider.OnBadNetworkOccured(new BadNetworkOccuredDTO(data.WarningState));
                this._mTaskbarViewModel.OnBadNetworkOccured(data.WarningState);
            }
            catch (Exception e)
            {
                _mLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Handles a collaboration limit notice. It deduplicates through the in-flight set, picks
        /// the matching limit DTO with MapLimitCollaborationData, and has the collaboration facade
        /// react on the UI thread. The set entry is released in finally on every path that added
        /// it.
        /// </summary>
        async void PipeEventManager_OnCollaborationLimitEvent(string parameters)
        {
            ShowCollaborationLimitEventArgs data = null;
            try
            {
                // Unlike the start and join handlers, deserialization sits inside the try here, so
                // malformed JSON is logged rather than thrown out of this async void method.
                WELNOVELCommandReturn<ShowCollaborationLimitEventArgs> welnovelCommandParameters =
                    JsonConvert.DeserializeObject<WELNOVELCommandReturn<ShowCollaborationLimitEventArgs>>(parameters);
                if (welnovelCommandParameters?.Data == null)
                {
                    var error = "Failed deserializing data from onCollaborationLimitEvent";
                    _mLogger.Error(error);
                    return;
                }

                if (welnovelCommandParameters.ReturnCode != 0)
                {
                    _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                    return;
                }

                var eventData = welnovelCommandParameters.Data;
                // HashSet.Add returns false when an equal entry is already present, meaning
                // another invocation is still handling the same event. That duplicate is logged
                // and dropped.
                if (!_mCurrentlyProcessedEvents.Add(eventData))
                {
                    this._mLogger.Error("The event is being processed at the moment. Event data: " + parameters);
                    return;
                }

                // data is assigned only after Add succeeds. A rejected duplicate therefore leaves
                // data null, and the finally block cannot remove the entry that belongs to the
                // invocation still in progress.
                data = eventData;

                // A limitation type that no branch handles yields a failed Result; the early
                // return still passes through finally, which releases the set entry.
                var mappingResult = MapLimitCollaborationData(data);
                if (mappingResult.IsFailed)
                {
                    this._mLogger.Error(
                        $"Failed to map event {nameof(ShowCollaborationLimitEventArgs)}. The event to map: " +
                        parameters + ".");
                    return;
                }

                // Dispatcher.Invoke runs the lambda synchronously on the UI thread and hands back
                // the Task it returns. Awaiting that Task afterwards waits for the facade's full
                // asynchronous work before this method continues.
                Result result = await Application.Current.Dispatcher.Invoke(() =>
                    this._mCollaborationModeFacade.LimitOccoured(mappingResult.Value));
                if (result.IsFailed)
                {
                    this._mLogger.Error(ErrorMessagesToString(result.Errors));
                }
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
            finally
            {
                // When a popup is shown with YES/NO options
                // and the user select an answer there is a positive scenario where the event data should remain with the server and a negative scenario where the event data could be removed from the server.
                // In both cases we handle this by removing the event locally.
                if (data != null)
                {
                    // A non-null data here means this invocation added the entry itself. Every
                    // early return before the Add leaves data null and reaches this point without
                    // touching the set.
                    this._mCurrentlyProcessedEvents.Remove(data);
                }
            }
        }

        /// <summary>
        /// Asks the collaboration facade to close the editor window for a remote file and logs
        /// whether that worked. It uses the same in-flight guard and release pattern as the limit
        /// handler.
        /// </summary>
        async void PipeEventManager_OnCollaborationFileCloseRequestedEvent(string parameters)
        {
            CollaborationFileCloseRequestedEventArgs data = null;
            try
            {
                WELNOVELCommandReturn<CollaborationFileCloseRequestedEventArgs> welnovelCommandParameters =
                    JsonConvert.DeserializeObject<WELNOVELCommandReturn<CollaborationFileCloseRequestedEventArgs>>(
                        parameters);
                if (welnovelCommandParameters?.Data == null)
                {
                    var error = "Failed deserializing data from onCollaborationFileCloseRequestedEvent";
                    _mLogger.Error(error);
                    return;
                }

                if (welnovelCommandParameters.ReturnCode != 0)
                {
                    _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                    return;
                }

                var eventData = welnovelCommandParameters.Data;
                if (!_mCurrentlyProcessedEvents.Add(eventData))
                {
                    this._mLogger.Error("The event is being processed at the moment. Event data: " + parameters);
                    return;
                }

                data = eventData;

                // This facade call is made directly on the raising thread; it is not marshalled
                // through the dispatcher as the other collaboration calls are.
                Result result = await this._mCollaborationModeFacade.CloseCollaborationDocument(
                    new CloseCollaborationDocumentParametersDTO(data.DriveId, data.RemoteFileName, data.ProcessName));

                if (result.IsSuccess)
                {
                    this._mLogger.Info("Successfully closed the document window for file: " + data.RemoteFileName);
                }
                else
                {
                    this._mLogger.Error("Failed to close the document window for file: " + data.RemoteFileName +
                                        ". Errors:\n" + ErrorMessagesToString(result.Errors));
                }
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
            finally
            {
                if (data != null)
                {
                    this._mCurrentlyProcessedEvents.Remove(data);
                }
            }
        }

        /// <summary>
        /// Chooses a parameter DTO subtype from the runtime type of LimitationData and two flags.
        /// Every success case copies the shared fields (drive, file, process, session state,
        /// limitation type, context-menu and self-collab flags) and adds fields specific to its
        /// case. obj must be non-null; the callers pass only data that has already passed their
        /// null check.
        /// </summary>
        Result<LimitCollaborationParametersDTO> MapLimitCollaborationData(ShowCollaborationLimitEventArgs obj)
        {
            // For a size limit the KB value is read through an as-cast, which cannot be null here
            // because the preceding is-check succeeded.
            if (obj.LimitationData is SizeKBLimit)
            {
                // Self-collaboration takes precedence over session state. For example,
                // IsSelfCollab=true with IsSessionActive=false still yields the Rejoin DTO, not
                // the Start DTO.
                if (obj.IsSelfCollab)
                {
                    return Result.Ok<LimitCollaborationParametersDTO>(new SizeKBRejoinLimitCollaborationParametersDTO(obj.DriveId, obj.RemoteFileName,
                        obj.ProcessName, obj.IsSessionActive, obj.LimitationData.LimitationType, obj.IsFromContextMenu,
                        obj.IsSelfCollab, (obj.LimitationData as SizeKBLimit).LimitValueInKB));
                }

                // For someone else's collaboration, an active session (IsSessionActive=true)
                // yields the Join DTO, which carries FullName and Email; an inactive session
                // yields the Start DTO, which carries no user identity.
                if (obj.IsSessionActive)
                {
                    return Result.Ok<LimitCollaborationParametersDTO>(new SizeKBJoinLimitCollaborationParametersDTO(obj.DriveId, obj.RemoteFileName,
                        obj.ProcessName, obj.IsSessionActive, obj.LimitationData.LimitationType,
                        (obj.LimitationData as SizeKBLimit).LimitValueInKB, obj.FullName, obj.Email,
                        obj.IsFromContextMenu, obj.IsSelfCollab));
                }
                else
                {
                    return Result.Ok<LimitCollaborationParametersDTO>(new SizeKBStartLimitCollaborationParametersDTO(obj.DriveId, obj.RemoteFileName,
                        obj.ProcessName, obj.IsSessionActive, obj.LimitationData.LimitationType,
                        (obj.LimitationData as SizeKBLimit).LimitValueInKB, obj.IsFromContextMenu,
                        obj.IsSelfCollab));
                }
            }
            else if (obj.LimitationData is NoNetworkLimit)
            {
                // A no-network limit carries no limit value and no user identity.
                return Result.Ok<LimitCollaborationParametersDTO>(new NoNetworkLimitCollaborationParametersDTO(obj.DriveId, obj.RemoteFileName,
                    obj.ProcessName, obj.IsSessionActive, obj.LimitationData.LimitationType,
                    obj.IsFromContextMenu, obj.IsSelfCollab));
            }
            else if (obj.LimitationData is IntegrationNotAvailableLimit)
            {
                // An unavailable integration carries FullName and Email but no size value.
                return Result.Ok<LimitCollaborationParametersDTO>(new IntegrationNotAvailableLimitCollaborationParametersDTO(obj.DriveId,
                    obj.RemoteFileName, obj.ProcessName, obj.IsSessionActive, obj.LimitationData.LimitationType,
                    obj.FullName, obj.Email, obj.IsFromContextMenu, obj.IsSelfCollab));
            }

            // Reached for any other limitation subtype, and also when LimitationData is null,
            // because an is-check against null is false.
            return Result.Fail("Failed to map the event.");
        }

        /// <summary>
        /// Shows the joining-progress window for a collaboration that is starting. It passes the
        /// event's identifiers and Status through to the facade unchanged.
        /// </summary>
        async void PipeEventManager_OnCollaborationStartEvent(string parameters)
        {
            WELNOVELCommandReturn<OnCollaborationStartEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<OnCollaborationStartEventArgs>>(parameters);
            if (welnovelCommandParameters?.Data == null)
            {
                var error = "Failed deserializing data from onCollaborationStartEvent";
                _mLogger.Error(error);
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            OnCollaborationStartEventArgs data = welnovelCommandParameters.Data;
            // The Add happens before the try, so the finally below runs only for events this
            // invocation accepted, and can remove data unconditionally.
            if (!_mCurrentlyProcessedEvents.Add(data))
            {
                this._mLogger.Error("The event is being processed at the moment. Event data: " + parameters);
                return;
            }

            try
            {
                // The facade call is made on the UI thread through Invoke, and the returned Task
                // is then awaited.
                Result result = await Application.Current.Dispatcher.Invoke(() =>
                    this._mCollaborationModeFacade.ShowJoiningProgressWindow(new CollaborationProgressParametersDTO(
                        data.DriveId, data.RemoteFileName, data.FileId, data.AppId, data.IntegrationId,
                        data.ProcessName, data.IsSessionActive, data.Status)));

                if (result.IsFailed)
                {
                    this._mLogger.Error(ErrorMessagesToString(result.Errors));
                }
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
            finally
            {
                // Releasing the entry in finally, even after an exception, lets a later identical
                // event be processed again.
                this._mCurrentlyProcessedEvents.Remove(data);
            }
        }

        /// <summary>
        /// Opens the join-collaboration flow. The user identity (FullName, Email) and the
        /// default-app fields (ApplicationName, IsDefault) are passed through along with the file
        /// and integration identifiers.
        /// </summary>
        async void PipeEventManager_ShowJoinCollaborationEvent(string parameters)
        {
            WELNOVELCommandReturn<ShowJoinCollaborationEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<ShowJoinCollaborationEventArgs>>(parameters);
            if (welnovelCommandParameters?.Data == null)
            {
                var error = "Failed deserializing data from showJoinCollaborationEvent";
                _mLogger.Error(error);
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            ShowJoinCollaborationEventArgs data = welnovelCommandParameters.Data;
            if (!_mCurrentlyProcessedEvents.Add(data))
            {
                this._mLogger.Error("The event is being processed at the moment. Event data: " + parameters);
                return;
            }

            try
            {
                // The DTO argument order follows the JoinCollaborationParametersDTO constructor.
                // IsSelfCollab is passed last, after the application fields.
                Result result = await Application.Current.Dispatcher.Invoke(() =>
                    this._mCollaborationModeFacade.JoinCollaboration(new JoinCollaborationParametersDTO(
                        data.DriveId, data.RemoteFileName, data.FileId, data.AppId, data.IntegrationId,
                        data.ProcessName, data.IsSessionActive, data.FullName, data.Email, data.ApplicationName,
                        data.IsDefault, data.IsSelfCollab)));

                if (result.IsFailed)
                {
                    this._mLogger.Error(ErrorMessagesToString(result.Errors));
                }
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
            finally
            {
                this._mCurrentlyProcessedEvents.Remove(data);
            }
        }

        /// <summary>
        /// Opens the start-collaboration flow. It mirrors the join handler but carries no user
        /// identity and no self-collab flag.
        /// </summary>
        async void PipeEventManager_ShowStartCollaborationEvent(string parameters)
        {
            WELNOVELCommandReturn<ShowStartCollaborationEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<ShowStartCollaborationEventArgs>>(parameters);
            if (welnovelCommandParameters?.Data == null)
            {
                var error = "Failed deserializing data from showStartCollaborationEvent";
                _mLogger.Error(error);
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            ShowStartCollaborationEventArgs data = welnovelCommandParameters.Data;
            if (!_mCurrentlyProcessedEvents.Add(data))
            {
                this._mLogger.Error("The event is being processed at the moment. Event data: " + parameters);
                return;
            }

            try
            {
                Result result = await Application.Current.Dispatcher.Invoke(() =>
                    this._mCollaborationModeFacade.StartCollaboration(new StartCollaborationParametersDTO(data.DriveId,
                        data.RemoteFileName, data.FileId, data.AppId, data.IntegrationId, data.ProcessName,
                        data.IsSessionActive, data.ApplicationName, data.IsDefault)));

                if (result.IsFailed)
                {
                    this._mLogger.Error(ErrorMessagesToString(result.Errors));
                }
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
            finally
            {
                this._mCurrentlyProcessedEvents.Remove(data);
            }
        }

        /// <summary>
        /// Starts a collaboration when no default editor is set, passing every candidate
        /// integration to the facade. This handler does not record the event in the in-flight set,
        /// so repeated events are each forwarded.
        /// </summary>
        async void PipeEventManager_ShowStartCollaborationWithoutDefaultAppEvent(string parameters)
        {
            WELNOVELCommandReturn<ShowStartCollaborationWithoutDefaultAppEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<ShowStartCollaborationWithoutDefaultAppEventArgs>>(
                    parameters);
            if (welnovelCommandParameters?.Data == null)
            {
                var error = "Failed deserializing data from showStartCollaborationWithoutDefaultAppEvent";
                _mLogger.Error(error);
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            ShowStartCollaborationWithoutDefaultAppEventArgs data = welnovelCommandParameters.Data;

            try
            {
                // Each integration entry is converted field by field into an IntegrationDTO,
                // including its size limit and limit-mismatch name. The result is materialized
                // with ToList before the DTO is built, so an empty Integrations list produces an
                // empty list.
                Result result = await Application.Current.Dispatcher.Invoke(() =>
                    this._mCollaborationModeFacade.StartCollaborationWithoutDefaultApp(
                        new StartCollaborationWithoutDefaultAppParametersDTO(data.DriveId, data.RemoteFileName,
                            data.FileId, data.ProcessName, data.IsSessionActive,
                            data.Integrations.Select(integration =>
                                new IntegrationDTO(integration.IntegrationId, integration.AppId, integration.AppName,
                                    integration.EditorName, integration.IconUrl, integration.LimitInKB,
                                    integration.LimitMismatchingIntegrationName)).ToList())));

                if (result.IsFailed)
                {
                    this._mLogger.Error(ErrorMessagesToString(result.Errors));
                }
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// This is the join counterpart of the handler above. It adds the user identity and the
        /// self-collab flag and, likewise, does not use the in-flight set.
        /// </summary>
        async void PipeEventManager_ShowJoinCollaborationWithoutDefaultAppEvent(string parameters)
        {
            WELNOVELCommandReturn<ShowJoinCollaborationWithoutDefaultAppEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<ShowJoinCollaborationWithoutDefaultAppEventArgs>>(
                    parameters);
            if (welnovelCommandParameters?.Data == null)
            {
                var error = "Failed deserializing data from showJoinCollaborationWithoutDefaultAppEvent";
                _mLogger.Error(error);
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            ShowJoinCollaborationWithoutDefaultAppEventArgs data = welnovelCommandParameters.Data;

            try
            {
                Result result = await Application.Current.Dispatcher.Invoke(() =>
                    this._mCollaborationModeFacade.JoinCollaborationWithoutDefaultApp(
                        new JoinCollaborationWithoutDefaultAppParametersDTO(data.DriveId, data.RemoteFileName,
                            data.FileId, data.ProcessName, data.IsSessionActive, data.FullName, data.Email,
                            data.IsSelfCollab, data.Integrations.Select(integration =>
                                new IntegrationDTO(integration.IntegrationId, integration.AppId, integration.AppName,
                                    integration.EditorName, integration.IconUrl, integration.LimitInKB,
                                    integration.LimitMismatchingIntegrationName)).ToList())));

                if (result.IsFailed)
                {
                    this._mLogger.Error(ErrorMessagesToString(result.Errors));
                }
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Opens an AskAI window for the link and file name in the event. Its checks run in a
        /// different order from the collaboration handlers: a null wrapper is rejected first, then
        /// a non-zero ReturnCode, and only then missing Data.
        /// </summary>
        private async void PipeEventManager_OpenAskAIEvent(string parameters)
        {
            // parse the received parameters
            WELNOVELCommandReturn<AskAIEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<AskAIEventArgs>>(parameters);

            if (welnovelCommandParameters == null)
            {
                this._mLogger.Error("Error parssing event data");
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            AskAIEventArgs data = welnovelCommandParameters.Data;

            if (data == null)
            {
                this._mLogger.Error("Failed serializing data from PipeEventManager_OpenAskAIEvent");
                return;
            }

            try
            {
                this._mLogger.Info("Parsed link: " + data.Link + " and file name: " + data.FileName);

                // The window must be constructed and shown on the UI thread. Invoke blocks until
                // Show returns, so any exception from the AskAI constructor or from Show reaches
                // the catch below.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    AskAI askAIWindowForm = new AskAI(data);
                    askAIWindowForm.Show();
                });

                // This await completes immediately; all the real work happened synchronously in
                // the Invoke above.
                await Task.CompletedTask;
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Forwards the raw event arguments, without mapping them to a DTO, to the file-level UI
        /// facade, which shows the action menu.
        /// </summary>
        private async void PipeEventManager_ShowCysavikActionsMenuEvent(string parameters)
        {
            // parse the received parameters
            WELNOVELCommandReturn<ShowCysavikActionsMenuEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<ShowCysavikActionsMenuEventArgs>>(parameters);

            if (welnovelCommandParameters == null)
            {
                this._mLogger.Error("Error parssing event data");
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            ShowCysavikActionsMenuEventArgs data = welnovelCommandParameters.Data;

            if (data == null)
            {
                this._mLogger.Error("Failed serializing data from PipeEventManager_ShowCysavikActionsMenuEvent");
                return;
            }

            try
            {
                this._mLogger.Info("Received showCysavikActionsMenu event");
                // This call is not marshalled through the dispatcher; it runs on whichever thread
                // raised the pipe event.
                await _mFileLevelUIFacade.ShowFileLevelUI(data);
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Opens a share-link window for a set of paths, or brings the existing window for the same
        /// set to the front.
        /// </summary>
        private async void PipeEventManager_ShareLinkEvent(string parameters)
        {
            // parse the received parameters
            WELNOVELCommandReturn<OpenShareLinkWindowEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<OpenShareLinkWindowEventArgs>>(parameters);

            if (welnovelCommandParameters == null)
            {
                this._mLogger.Error("Error parssing event data");
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            OpenShareLinkWindowEventArgs data = welnovelCommandParameters.Data;

            if (data == null)
            {
                this._mLogger.Error("Failed serializing data from PipeEventManager_ShareLinkEvent");
                return;
            }

            try
            {
                this._mLogger.Info($"Parsed link: {data.Link} and file name: {data.Paths}");

                // The key is the ordered path list joined with "|". For example, ["a.docx",
                // "b.xlsx"] becomes "a.docx|b.xlsx", so the same paths in a different order
                // produce a different key and a separate window.
                var paths = string.Join("|", data.Paths);

                // Both the lookup and the insertion run inside one UI-thread callback, so two
                // events with the same key cannot both pass the ContainsKey check.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // An already-open window for this key is activated and no new window is
                    // created.
                    if (this._mActiveShareLinkWindows.ContainsKey(paths))
                    {
                        this._mActiveShareLinkWindows[paths].Activate();
                        return;
                    }

                    ShareLinkWindow shareLinkWindow = new ShareLinkWindow(data);
                    this._mActiveShareLinkWindows.Add(paths, shareLinkWindow);
                    // Removing the key when the window closes lets a later request for the same
                    // paths open a fresh window instead of trying to activate a closed one.
                    shareLinkWindow.Closed += (sender, args) =>
                    {
                        this._mActiveShareLinkWindows.Remove(paths);
                    };
                    shareLinkWindow.Show();
                });

                await Task.CompletedTask;
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Shows the critical mount-error dialog for the drive named in the event. The dialog call
        /// is made on the UI thread and its Task is awaited.
        /// </summary>
        async void PipeEventManager_ShowCBFSMountingErrorEvent(string parameters)
        {
            WELNOVELCommandReturn<ShowCBFSMountingErrorEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<ShowCBFSMountingErrorEventArgs>>(parameters);

            if (welnovelCommandParameters == null)
            {
                this._mLogger.Error("Error parssing event data");
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            ShowCBFSMountingErrorEventArgs data = welnovelCommandParameters.Data;

            if (data == null)
            {
                this._mLogger.Error("Failed serializing data from PipeEventManager_ShowCBFSMountingErrorEvent");
                return;
            }

            try
            {
                // The facade call runs on the UI thread through Invoke, and the Task it returns is
                // awaited outside.
                await Application.Current.Dispatcher.Invoke(() =>
                    this._mCriticalErrorsFacade.ShowCBFSMountingError(data.DriveID));
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// The payload is ignored entirely. The handler only forwards a "ShowALUIWindow" message
        /// with a null argument through App.SendAppMessage and logs any exception.
        /// </summary>
        private void PipeEventManager_ShowALUIWindowEvent(string parameters)
        {
            try
            {
                App.SendAppMessage("ShowALUIWindow", null);
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Renders each FluentResults error as "* message", followed by its reasons as "** reason"
        /// lines when it has any, and separates the entries with ",\n". For example, error "A" with
        /// reasons "r1" and "r2" becomes "* A Reasons:\n** r1,\n** r2"; an empty error list yields
        /// an empty string.
        /// </summary>
        string ErrorMessagesToString(IEnumerable<IError> errors) =>
            string.Join(",\n", errors.Select(e => "* " + e.Message +
                                                  (e.Reasons.Count == 0
                                                      ? ""
                                                      : " Reasons:\n" + string.Join(",\n",
                                                          e.Reasons.Select(reason => "** " + reason.Message)))));

        /// <summary>
        /// Disconnects a connected folder by passing its drive, local path and remote path to the
        /// connected-folder facade, directly rather than through the dispatcher.
        /// </summary>
        async void PipeEventManager_DisconnectConnectedFolder(string parameters)
        {
            WELNOVELCommandReturn<DisconnectConnectedFolderEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<DisconnectConnectedFolderEventArgs>>(parameters);

            if (welnovelCommandParameters?.Data == null)
            {
                var error = "Failed deserializing data from disconnectConnectedFolderEvent";
                _mLogger.Error(error);
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            DisconnectConnectedFolderEventArgs data = welnovelCommandParameters.Data;

            try
            {
                // A failed Result is logged with its formatted errors. Nothing is reported back to
                // the service.
                Result result =
                    await this._mConnectedFolderFacade.Disconnect(
                        new DisconnectParametersDTO(data.DriveId, data.LocalPath, data.RemotePath));

                if (result.IsFailed)
                {
                    this._mLogger.Error(ErrorMessagesToString(result.Errors));
                }
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Connects a folder using only its local path. No drive or remote path is passed, unlike
        /// the disconnect handler.
        /// </summary>
        async void PipeEventManager_ConnectConnectedFolder(string parameters)
        {
            WELNOVELCommandReturn<ConnectConnectedFolderEventArgs> welnovelCommandParameters =
                JsonConvert.DeserializeObject<WELNOVELCommandReturn<ConnectConnectedFolderEventArgs>>(parameters);

            if (welnovelCommandParameters?.Data == null)
            {
                var error = "Failed deserializing data from connectConnectedFolderEvent";
                _mLogger.Error(error);
                return;
            }

            if (welnovelCommandParameters.ReturnCode != 0)
            {
                _mLogger.Error("Error while receiving data, error code: {0}", welnovelCommandParameters.ReturnCode);
                return;
            }

            ConnectConnectedFolderEventArgs data = welnovelCommandParameters.Data;

            try
            {
                // The facade call is awaited directly on the raising thread, and a failure is only
                // logged.
                Result result =
                    await this._mConnectedFolderFacade.Connect(new ConnectParametersDTO(data.LocalPath));

                if (result.IsFailed)
                {
                    this._mLogger.Error(ErrorMessagesToString(result.Errors));
                }
            }
            catch (Exception e)
            {
                this._mLogger.Error(e.Message);
            }
        }

    }
}
