/*
 * Routes event messages from Core to subscribers by name. ExecuteEvent parses the message, reads
 * its "cmd" value and looks that name up, without regard to case, in a table that holds one getter
 * per public static event. The getter returns the event's current delegate, which is invoked with
 * the original JSON string, so each subscriber parses the payload on its own. No state is kept
 * beyond the subscriptions themselves, and nothing here checks which payload comes with which
 * event.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC
{
    /// <summary>
    /// Raises the event Core names in an event message. Each handler receives the whole message,
    /// {"cmd":name,"ReturnCode":n,"Data":...}, and reads the payload it expects from it.
    /// </summary>
    public static class PipeEventManager
    {
        /// <summary>
        /// The key naming the event, as in Core's command envelope.
        /// </summary>
        private const string EventNameKey = "cmd";

        /// <summary>
        /// All events are static, so a subscriber that never removes its handler stays referenced
        /// for the life of the process. Every handler gets the raw message string, not a parsed
        /// object, and is raised only through its key in the table below.
        /// </summary>
        public static event Action<string> ABCCacheClearedEvent;
        public static event Action<string> ABCManuallyLockedFileRemovedEvent;
        public static event Action<string> ABCUnsupportedFeatureEvent;
        public static event Action<string> AgenticCliStateChangedEvent;
        /// <summary>
        /// Raised for "appModeChangedEvent". This event, ConnectConnectedFolder,
        /// ConnectedFolderChanged, DisconnectConnectedFolder and OfflineProgressUpdate lack the
        /// Event suffix of their keys, so search the table by key, not by member name.
        /// </summary>
        public static event Action<string> AppModeChanged;
        public static event Action<string> CauAvailabilityChangedEvent;
        public static event Action<string> ConnectConnectedFolder;
        public static event Action<string> ConnectedDrivesChangedEvent;
        public static event Action<string> ConnectedFolderChanged;
        public static event Action<string> DisconnectConnectedFolder;
        public static event Action<string> LocalFeatureFlagsChangedEvent;
        public static event Action<string> ManuallyLockedFilesChangedEvent;
        public static event Action<string> OfflineFoldersChangedEvent;
        public static event Action<string> OfflineProgressUpdate;
        public static event Action<string> OnCollaborationFileCloseRequestedEvent;
        public static event Action<string> OnCollaborationLimitEvent;
        public static event Action<string> OnCollaborationStartEvent;
        public static event Action<string> OnlineUploadProgressEvent;
        public static event Action<string> OpenAskAIEvent;
        public static event Action<string> OpenShareLinkWindowEvent;
        public static event Action<string> ProxySettingsChangedEvent;
        public static event Action<string> RemainingBytesToUploadEvent;
        /// <summary>
        /// Its key is "scdaDriveUpgradeAvailableEvent"; the case-insensitive table lets the
        /// upper-case member name and the camel-case key differ, as with the ABC and CBFS events.
        /// </summary>
        public static event Action<string> SCDADriveUpgradeAvailableEvent;
        public static event Action<string> SetTurboDiscoveryEvent;
        public static event Action<string> ShowABCUpgradeAvailableOverlayEvent;
        public static event Action<string> ShowCBFSMountingErrorEvent;
        public static event Action<string> ShowCysavikActionsMenuEvent;
        public static event Action<string> ShowDataRecoveryFailureOverlayEvent;
        public static event Action<string> ShowDataRecoveryInProgressOverlayEvent;
        public static event Action<string> ShowJoinCollaborationEvent;
        public static event Action<string> ShowJoinCollaborationWithoutDefaultAppEvent;
        public static event Action<string> ShowStartCollaborationEvent;
        public static event Action<string> ShowStartCollaborationWithoutDefaultAppEvent;
        public static event Action<string> ShowWidgetWindowEvent;
        public static event Action<string> SyncProgressEvent;
        public static event Action<string> UnstableNetworkEvent;
        public static event Action<string> UpgradeAvailableEvent;

        /// <summary>
        /// Core's event names, as the event log messages spell them (e.g. appModeChangedEvent,
        /// disconnectConnectedFolderEvent); case is not significant.
        /// </summary>
        private static readonly Dictionary<string, Func<Action<string>>> Events =
            new Dictionary<string, Func<Action<string>>>(StringComparer.OrdinalIgnoreCase)
            {
                { "abcCacheClearedEvent", () => ABCCacheClearedEvent },
                { "abcManuallyLockedFileRemovedEvent", () => ABCManuallyLockedFileRemovedEvent },
                { "abcUnsupportedFeatureEvent", () => ABCUnsupportedFeatureEvent },
                { "agenticCliStateChangedEvent", () => AgenticCliStateChangedEvent },
                { "appModeChangedEvent", () => AppModeChanged },
                { "cauAvailabilityChangedEvent", () => CauAvailabilityChangedEvent },
                { "connectConnectedFolderEvent", () => ConnectConnectedFolder },
                { "connectedDrivesChangedEvent", () => ConnectedDrivesChangedEvent },
                { "connectedFolderChangedEvent", () => ConnectedFolderChanged },
                { "disconnectConnectedFolderEvent", () => DisconnectConnectedFolder },
                { "localFeatureFlagsChangedEvent", () => LocalFeatureFlagsChangedEvent },
                { "manuallyLockedFilesChangedEvent", () => ManuallyLockedFilesChangedEvent },
                { "offlineFoldersChangedEvent", () => OfflineFoldersChangedEvent },
                { "offlineProgressUpdateEvent", () => OfflineProgressUpdate },
                { "onCollaborationFileCloseRequestedEvent", () => OnCollaborationFileCloseRequestedEvent },
                { "onCollaborationLimitEvent", () => OnCollaborationLimitEvent },
                { "onCollaborationStartEvent", () => OnCollaborationStartEvent },
                { "onlineUploadProgressEvent", () => OnlineUploadProgressEvent },
                { "openAskAIEvent", () => OpenAskAIEvent },
                { "openShareLinkWindowEvent", () => OpenShareLinkWindowEvent },
                { "proxySettingsChangedEvent", () => ProxySettingsChangedEvent },
                { "remainingBytesToUploadEvent", () => RemainingBytesToUploadEvent },
                { "scdaDriveUpgradeAvailableEvent", () => SCDADriveUpgradeAvailableEvent },
                { "setTurboDiscoveryEvent", () => SetTurboDiscoveryEvent },
                { "showABCUpgradeAvailableOverlayEvent", () => ShowABCUpgradeAvailableOverlayEvent },
                { "showCBFSMountingErrorEvent", () => ShowCBFSMountingErrorEvent },
                { "showCysavikActionsMenuEvent", () => ShowCysavikActionsMenuEvent },
                { "showDataRecoveryFailureOverlayEvent", () => ShowDataRecoveryFailureOverlayEvent },
                { "showDataRecoveryInProgressOverlayEvent", () => ShowDataRecoveryInProgressOverlayEvent },
                { "showJoinCollaborationEvent", () => ShowJoinCollaborationEvent },
                { "showJoinCollaborationWithoutDefaultAppEvent", () => ShowJoinCollaborationWithoutDefaultAppEvent },
                { "showStartCollaborationEvent", () => ShowStartCollaborationEvent },
                { "showStartCollaborationWithoutDefaultAppEvent", () => ShowStartCollaborationWithoutDefaultAppEvent },
                { "showWidgetWindowEvent", () => ShowWidgetWindowEvent },
                { "syncProgressEvent", () => SyncProgressEvent },
                { "unstableNetworkEvent", () => UnstableNetworkEvent },
                { "upgradeAvailableEvent", () => UpgradeAvailableEvent },
            };

        /// <summary>
        /// Runs the named event's handlers on the calling thread. An event name not listed throws
        /// CommandNotFoundException; a known event without handlers is dropped.
        /// </summary>
        public static void ExecuteEvent(string json)
        {
            // JObject.Parse throws on text that is not a JSON object, and that exception leaves
            // this method unchanged. A missing "cmd" key yields null. The lookup ignores case, so
            // {"cmd":"AppModeChangedEvent"} matches appModeChangedEvent and raises AppModeChanged.
            string eventName = (string)JObject.Parse(json)[EventNameKey];
            if (eventName == null || !Events.TryGetValue(eventName, out var handlers))
            {
                // Both a missing name and an unlisted one land here, with the full message passed
                // along. Nothing in this method catches it, so the caller has to.
                throw new CommandNotFoundException("Unknown event", eventName, json);
            }

            // The getter runs now, not when the table was built, so handlers added after type
            // initialization are seen; ?. drops the message when none are attached. A multicast
            // delegate runs its handlers in subscription order, and an exception in one skips the
            // rest and reaches the caller.
            handlers()?.Invoke(json);
        }
    }
}
