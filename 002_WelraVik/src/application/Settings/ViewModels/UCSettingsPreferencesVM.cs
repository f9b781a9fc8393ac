/*
 * Keeps an editable copy of Core's preferences as text fields and flags for the view, and detects
 * unsaved edits by comparing a newline-joined snapshot of those fields with the one taken at the
 * last load or save. OnTabOpened fetches the preferences and hands them to Show, which fills the
 * fields and retakes the snapshot. Save turns the fields back into a model through
 * BuildPreferences, sends it to Core and records the new baseline and snapshot. CanNavigateAway
 * asks through the message facade and, on confirmation, calls Show again to revert the fields.
 * Until a load succeeds _mSaved is null, so IsChanged is false and the save command is disabled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using WelraVik.application.Notifications.Model;
using WelraVik.application.Preferences.CollaborationMode.ViewModels;
using WelraVik.application.WidgetMessageBox;
using WelraVik.application.WidgetMessageBox.ViewModels.SettingsPreferences;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Properties;

namespace WelraVik.application.Settings.ViewModels
{
    /// <summary>
    /// The preferences tab: bandwidth limits, proxy, what opening a file link does and the upload
    /// bar, read from Core when the tab opens and saved to Core with the save button. Leaving the
    /// tab with unsaved changes asks first. The co-editing preferences moved to each drive; the
    /// tab only points there.
    /// </summary>
    public class UCSettingsPreferencesVM : ObservableObject, ISettingTabViewModel
    {
        private readonly IWidgetMessageFacade _mWidgetMessageFacade;
        private readonly IGetSettingsWELNOVELQuery _mGetSettingsQuery;
        private readonly IUpdateSettingsWELNOVELCommand _mUpdateSettingsCommand;

        /// <summary>
        /// The preferences as Core last had them; the fields below are edited apart from it.
        /// </summary>
        private IPC.Models.Preferences _mSaved;

        /// <summary>
        /// Limits are held as typed text so that input which is not a number survives until Save
        /// refuses it.
        /// </summary>
        private string _mUploadLimit = string.Empty;
        private string _mDownloadLimit = string.Empty;
        private bool _mUseProxy;
        private string _mProxyServer = string.Empty;
        private bool _mUseProxyCredentials;
        private string _mProxyUsername = string.Empty;
        private string _mProxyPassword = string.Empty;
        private OpenFileLinkPolicy _mOpenFileLinkPolicy;
        private bool _mShowUploadStatusFloatingBar;
        private string _mStatusMessage;

        /// <summary>
        /// The edited values as they were last shown from or saved to Core.
        /// </summary>
        private string _mUnchanged;

        /// <summary>
        /// Builds the default Core query and update command and passes them to the other
        /// constructor.
        /// </summary>
        public UCSettingsPreferencesVM(IWidgetMessageFacade widgetMessageFacade, ISettingsTabRequest settingsTabRequest)
            : this(widgetMessageFacade, settingsTabRequest, new GetSettingsWELNOVELQuery(), new UpdateSettingsWELNOVELCommand())
        {
        }

        public UCSettingsPreferencesVM(IWidgetMessageFacade widgetMessageFacade, ISettingsTabRequest settingsTabRequest,
            IGetSettingsWELNOVELQuery getSettingsQuery, IUpdateSettingsWELNOVELCommand updateSettingsCommand)
        {
            // The facade is required because CanNavigateAway shows its confirmation through it;
            // the query and command are stored as given.
            _mWidgetMessageFacade = widgetMessageFacade ?? throw new ArgumentNullException(nameof(widgetMessageFacade));
            _mGetSettingsQuery = getSettingsQuery;
            _mUpdateSettingsCommand = updateSettingsCommand;
            CollaborationPreferences = new CollaborationMovedPreferencesViewModel(settingsTabRequest);
            // CanExecute reads IsChanged, so the button is enabled only while the fields differ
            // from the snapshot; the bool Save returns is discarded here, and StatusMessage
            // carries the outcome.
            SaveCommand = new RelayCommand(o => IsChanged, o => _ = Save());
        }

        public int Index => 3;

        public int HeadersMaxWidth => 70;

        public string Header => Resources.PreferencesSettingsTabName_Text;

        public string AutomationId => "PreferencesTabToggleButton";

        public NotificationTabs NotificationTab => NotificationTabs.Preferences;

        public SettingsHeaderViewModel SettingsHeader { get; } = new SettingsHeaderViewModel(Resources.SettingsPreferencesCaption_Text);

        public CollaborationMovedPreferencesViewModel CollaborationPreferences { get; }

        /// <summary>
        /// The three choices offered to the view, in this order.
        /// </summary>
        public IReadOnlyList<OpenFileLinkPolicy> OpenFileLinkPolicies { get; } =
            new[] { OpenFileLinkPolicy.ASK, OpenFileLinkPolicy.OPEN_FILE, OpenFileLinkPolicy.SHOW_FOLDER };

        public ICommand SaveCommand { get; }

        /// <summary>
        /// Upload limit as typed; empty or 0 means no limit.
        /// </summary>
        public string UploadLimit { get => _mUploadLimit; set => Set(ref _mUploadLimit, value ?? string.Empty); }

        /// <summary>
        /// Null becomes empty, and TryParseLimit reads it the same way as UploadLimit.
        /// </summary>
        public string DownloadLimit { get => _mDownloadLimit; set => Set(ref _mDownloadLimit, value ?? string.Empty); }

        /// <summary>
        /// When false, BuildPreferences saves the Disabled mode and does not read the server or
        /// credential fields.
        /// </summary>
        public bool UseProxy { get => _mUseProxy; set => Set(ref _mUseProxy, value); }

        /// <summary>
        /// "host:port".
        /// </summary>
        public string ProxyServer { get => _mProxyServer; set => Set(ref _mProxyServer, value ?? string.Empty); }

        /// <summary>
        /// Read only when UseProxy is also true.
        /// </summary>
        public bool UseProxyCredentials { get => _mUseProxyCredentials; set => Set(ref _mUseProxyCredentials, value); }

        public string ProxyUsername { get => _mProxyUsername; set => Set(ref _mProxyUsername, value ?? string.Empty); }

        /// <summary>
        /// Saved exactly as typed, not trimmed, unlike the user name.
        /// </summary>
        public string ProxyPassword { get => _mProxyPassword; set => Set(ref _mProxyPassword, value ?? string.Empty); }

        public OpenFileLinkPolicy OpenFileLinkPolicy { get => _mOpenFileLinkPolicy; set => Set(ref _mOpenFileLinkPolicy, value); }

        public bool ShowUploadStatusFloatingBar { get => _mShowUploadStatusFloatingBar; set => Set(ref _mShowUploadStatusFloatingBar, value); }

        /// <summary>
        /// What the last save did, or why it was refused.
        /// </summary>
        public string StatusMessage
        {
            get => _mStatusMessage;
            // Raises PropertyChanged even when the value is the same.
            private set
            {
                _mStatusMessage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Whether the edited values differ from Core's.
        /// </summary>
        public bool IsChanged => _mSaved != null && _mUnchanged != EditedValues();

        /// <summary>
        /// Returns true at once when nothing is edited; a false answer from the box keeps the user
        /// on the tab with the edits still in the fields.
        /// </summary>
        public async Task<bool> CanNavigateAway()
        {
            if (!IsChanged)
            {
                return true;
            }

            if (!await _mWidgetMessageFacade.ShowMessageBox<CanNavigateAwayWidgetMessageBoxViewModel, bool>(new CanNavigateAwayWidgetMessageBoxViewModel()))
            {
                return false;
            }

            // Leaving drops the changes.
            Show(_mSaved);
            return true;
        }

        public Task OnTabClosed() => Task.CompletedTask;

        /// <summary>
        /// Reloads from Core every time the tab opens, so any edits still shown are replaced.
        /// </summary>
        public async Task OnTabOpened()
        {
            // Clears the outcome of an earlier save or load.
            StatusMessage = null;
            var preferences = await _mGetSettingsQuery.Get();
            if (preferences.IsFailed)
            {
                // With no baseline, IsChanged stays false and Save stays disabled; the fields keep
                // whatever they showed before.
                _mSaved = null;
                StatusMessage = Resources.SettingsPreferencesFailedToSavePreferencesMessage_Text;
                return;
            }

            _mSaved = preferences.Value;
            Show(_mSaved);
        }

        /// <summary>
        /// Refuses limits that are not whole numbers, a proxy without a server and proxy
        /// credentials without a user name or password; otherwise Core saves the preferences and
        /// the program is told (App.PreferencesSaved).
        /// </summary>
        public async Task<bool> Save()
        {
            // On a refusal the returned object is only partly filled, so refusal, not the object,
            // decides whether to go on.
            var preferences = BuildPreferences(out var refusal);
            if (refusal != null)
            {
                StatusMessage = refusal;
                return false;
            }

            // On failure the baseline and snapshot are left as they were, so IsChanged stays true
            // and the user can try again.
            if ((await _mUpdateSettingsCommand.Execute(preferences)).IsFailed)
            {
                StatusMessage = Resources.SettingsPreferencesFailedToSavePreferencesMessage_Text;
                return false;
            }

            // The sent model becomes the baseline, and the next BuildPreferences copies its Debug
            // flags.
            _mSaved = preferences;
            // The snapshot is taken from the fields as typed rather than by calling Show, so a
            // limit typed as " 10 " stays as typed and still counts as unchanged.
            _mUnchanged = EditedValues();
            // The snapshot changed without going through a setter, so the change to IsChanged is
            // raised here.
            OnPropertyChanged(nameof(IsChanged));
            StatusMessage = Resources.SettingsPreferencesPreferencesSavedMessage_Text;
            TellTheProgram(preferences);
            return true;
        }

        /// <summary>
        /// Apart from Save, so that Save runs where the program's WPF application type cannot be
        /// loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void TellTheProgram(IPC.Models.Preferences preferences) => App.OnPreferencesSaved(preferences);

        /// <summary>
        /// Each setter raises IsChanged against the old snapshot while the fields are filled, so
        /// the snapshot is retaken at the end.
        /// </summary>
        private void Show(IPC.Models.Preferences preferences)
        {
            // A limit of 0 or below shows as empty, and TryParseLimit reads empty back as 0:
            // Upload 0 gives "" and then 0, while Upload 500 gives "500" and then 500.
            UploadLimit = preferences.Limits.Upload > 0 ? preferences.Limits.Upload.ToString() : string.Empty;
            DownloadLimit = preferences.Limits.Download > 0 ? preferences.Limits.Download.ToString() : string.Empty;
            UseProxy = preferences.Proxy.Mode == ProxyMode.UseSpecifiedData;
            // Host "h" with Port 8080 shows as "h:8080", which BuildPreferences splits at its last
            // colon; an empty host shows as empty whatever the port.
            ProxyServer = string.IsNullOrEmpty(preferences.Proxy.Host) ? string.Empty : preferences.Proxy.Host + ":" + preferences.Proxy.Port;
            // The credentials box is ticked only when a user name exists; a password without a
            // user name is shown, but the box stays unticked.
            UseProxyCredentials = !string.IsNullOrEmpty(preferences.Proxy.Credentials?.Username);
            ProxyUsername = preferences.Proxy.Credentials?.Username ?? string.Empty;
            ProxyPassword = preferences.Proxy.Credentials?.Password ?? string.Empty;
            OpenFileLinkPolicy = preferences.OpenFileLinkPolicy;
            ShowUploadStatusFloatingBar = preferences.ShowUploadStatusFloatingBar;
            _mUnchanged = EditedValues();
            OnPropertyChanged(nameof(IsChanged));
        }

        /// <summary>
        /// Values in the order given, with bools and the enum written by ToString: upload "500", no
        /// download limit, proxy "h:8080" without credentials, ASK and the bar shown give
        /// "500\n\nTrue\nh:8080\nFalse\n\n\nASK\nTrue".
        /// </summary>
        private string EditedValues() => string.Join("\n", UploadLimit, DownloadLimit, UseProxy, ProxyServer, UseProxyCredentials,
            ProxyUsername, ProxyPassword, OpenFileLinkPolicy, ShowUploadStatusFloatingBar);

        /// <summary>
        /// The saved preferences with the edited values; refusal tells why they cannot be saved.
        /// </summary>
        private IPC.Models.Preferences BuildPreferences(out string refusal)
        {
            refusal = null;
            // The Debug flags are not edited on this tab, so they are carried over from the
            // baseline, or set to false when there is none.
            var preferences = new IPC.Models.Preferences
            {
                Debug = _mSaved?.Debug ?? false,
                IsDebugForcedByTimestamp = _mSaved?.IsDebugForcedByTimestamp ?? false,
                OpenFileLinkPolicy = OpenFileLinkPolicy,
                ShowUploadStatusFloatingBar = ShowUploadStatusFloatingBar,
                Proxy = new ProxySettings { Mode = UseProxy ? ProxyMode.UseSpecifiedData : ProxyMode.Disabled }
            };

            // Each limit must be blank or a whole number of 0 or more; "-1", "1.5" or "abc"
            // refuse. When the upload limit fails, the download limit is not parsed.
            if (!TryParseLimit(UploadLimit, out var upload) || !TryParseLimit(DownloadLimit, out var download))
            {
                refusal = Resources.SettingsNetworkSpeedInvalid_Message;
                // The refused object has no Limits; Save does not use it.
                return preferences;
            }

            preferences.Limits = new ThrottlingSettings { Upload = upload, Download = download };

            // With the proxy off, host, port and credentials stay unset, and only the Disabled
            // mode is saved.
            if (UseProxy)
            {
                // Splitting at the last colon gives "h:8080" a separator of 1, host "h" and port
                // 8080. A separator of 0 or below refuses both a missing colon (-1) and a leading
                // one (":8080"), and the port must be 1 to 65535, so "h:0" and "h:70000" refuse.
                var separator = ProxyServer.LastIndexOf(':');
                if (separator <= 0 || !int.TryParse(ProxyServer.Substring(separator + 1), out var port) || port <= 0 || port > 65535)
                {
                    refusal = Resources.SettingsPreferencesNoProxyMessage_Text;
                    return preferences;
                }

                preferences.Proxy.Host = ProxyServer.Substring(0, separator).Trim();
                preferences.Proxy.Port = port;
                if (UseProxyCredentials)
                {
                    // The user name needs a character other than whitespace, while any non-empty
                    // password is accepted, even one made only of spaces.
                    if (string.IsNullOrWhiteSpace(ProxyUsername) || string.IsNullOrEmpty(ProxyPassword))
                    {
                        refusal = Resources.SettingsPreferencesCredentialsRequiredMessage_Text;
                        return preferences;
                    }

                    preferences.Proxy.Credentials = new ProxyCredentials { Username = ProxyUsername.Trim(), Password = ProxyPassword };
                }
            }

            return preferences;
        }

        /// <summary>
        /// Blank text means 0, no limit; otherwise the trimmed text must parse as an int of 0 or
        /// more: " 20 " gives 20, while "-5" returns false.
        /// </summary>
        private static bool TryParseLimit(string text, out int limit)
        {
            limit = 0;
            return string.IsNullOrWhiteSpace(text) || (int.TryParse(text.Trim(), out limit) && limit >= 0);
        }

        /// <summary>
        /// Both notifications are always raised, even for an equal value, so the save command's
        /// state is checked again on every assignment; the property name comes from the calling
        /// property.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            OnPropertyChanged(propertyName);
            OnPropertyChanged(nameof(IsChanged));
        }
    }
}
