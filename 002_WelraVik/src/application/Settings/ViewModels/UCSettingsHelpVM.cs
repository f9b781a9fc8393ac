using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using WelraVik.application.Notifications.Model;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Properties;
using WelraVik.Utils;

namespace WelraVik.application.Settings.ViewModels
{
    /// <summary>
    /// The help tab: links to the helpdesk, the training and a support request, and the switch
    /// for Core's debug logging, which is locked while Core keeps debug logging on for a while.
    /// </summary>
    public class UCSettingsHelpVM : ObservableObject, ISettingTabViewModel
    {
        private const string HelpdeskUrl = "https://helpdesk.example/hc/en-us";
        private const string TrainingUrl = "https://helpdesk.example/hc/en-us/categories/training";
        private const string ContactSupportUrl = "https://helpdesk.example/hc/en-us/requests/new";

        private readonly IGetSettingsWELNOVELQuery _mGetSettingsQuery;
        private readonly IUpdateSettingsWELNOVELCommand _mUpdateSettingsCommand;
        private IPC.Models.Preferences _mPreferences;

        public UCSettingsHelpVM() : this(new GetSettingsWELNOVELQuery(), new UpdateSettingsWELNOVELCommand())
        {
        }

        public UCSettingsHelpVM(IGetSettingsWELNOVELQuery getSettingsQuery, IUpdateSettingsWELNOVELCommand updateSettingsCommand)
        {
            _mGetSettingsQuery = getSettingsQuery;
            _mUpdateSettingsCommand = updateSettingsCommand;
            VisitHelpdeskCommand = new RelayCommand(o => true, o => ProcessUtils.StartBrowserProcess(HelpdeskUrl));
            TakeTrainingCommand = new RelayCommand(o => true, o => ProcessUtils.StartBrowserProcess(TrainingUrl));
            ContactSupportCommand = new RelayCommand(o => true, o => ProcessUtils.StartBrowserProcess(ContactSupportUrl));
        }

        public int Index => 4;

        public int HeadersMaxWidth => 70;

        public string Header => Resources.HelpSettingsTabName_Text;

        public string AutomationId => "HelpTabToggleButton";

        public NotificationTabs NotificationTab => NotificationTabs.Help;

        public SettingsHeaderViewModel SettingsHeader { get; } = new SettingsHeaderViewModel(Resources.SettingsHelpTitle_Text);

        public ICommand VisitHelpdeskCommand { get; }

        public ICommand TakeTrainingCommand { get; }

        public ICommand ContactSupportCommand { get; }

        /// <summary>
        /// Core's debug logging; switching it saves the preferences at once and goes back when Core
        /// refuses.
        /// </summary>
        public bool IsDebugLoggingEnabled
        {
            get => _mPreferences?.Debug ?? false;
            set
            {
                if (_mPreferences == null || _mPreferences.Debug == value)
                {
                    return;
                }

                _ = SaveDebugLogging(value);
            }
        }

        /// <summary>
        /// False until the preferences are read, and while Core forces debug logging on.
        /// </summary>
        public bool CanChangeDebugLogging => _mPreferences != null && !_mPreferences.IsDebugForcedByTimestamp;

        public string DebugLoggingToolTip => CanChangeDebugLogging ? null : Resources.SettingsHelpDebugLogsDisabledTooltip_Text;

        public Task<bool> CanNavigateAway() => Task.FromResult(true);

        public Task OnTabClosed() => Task.CompletedTask;

        public async Task OnTabOpened()
        {
            var preferences = await _mGetSettingsQuery.Get();
            _mPreferences = preferences.IsSuccess ? preferences.Value : null;
            OnPropertiesChanged(nameof(IsDebugLoggingEnabled), nameof(CanChangeDebugLogging), nameof(DebugLoggingToolTip));
        }

        private async Task SaveDebugLogging(bool enabled)
        {
            _mPreferences.Debug = enabled;
            OnPropertyChanged(nameof(IsDebugLoggingEnabled));
            if ((await _mUpdateSettingsCommand.Execute(_mPreferences)).IsFailed)
            {
                _mPreferences.Debug = !enabled;
                OnPropertyChanged(nameof(IsDebugLoggingEnabled));
            }
        }
    }
}
