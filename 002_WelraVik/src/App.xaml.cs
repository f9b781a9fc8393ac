using System;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using Common.Dialog;
using WelraVik.application.Common.ViewModels;
using WelraVik.application.CriticalErrorDialogs.ViewModels;
using WelraVik.application.Links.ViewModels;
using WelraVik.application.TrayIcons;
using WelraVik.IPC.Models;
using WelraVik.Utils.MessageMediators;
using WelraVik.View;
using WelraVik.View.Common;
using WelraVik.View.CriticalErrorDialogs;
using WelraVik.View.Links;
using WelraVik.ViewModel;

namespace WelraVik
{
    /// <summary>
    /// The program: starts the tray icon, the widget and the link to Core, holds the state the
    /// whole UI shares (app mode, sync, upgrade) and routes the app messages only it handles.
    /// </summary>
    public partial class App : Application
    {
        private AppModeEnum _mAppMode;
        private UCWidgetVM _mWidgetViewModel;

        public static App TheApp { get; private set; }

        /// <summary>
        /// The app-message bus: JSON {"Message":…,"Parameter":…} sent by SendAppMessage and read
        /// back with CrackAppMessage.
        /// </summary>
        public static IMessageMediator MessageMediator { get; private set; }

        public static event Action<AppModeEnum> AppModeChangedEvent;

        /// <summary>
        /// Raised by the preferences tab once Core has saved the preferences (issue 11 adds the
        /// tab and the call that raises this).
        /// </summary>
        public static event Action<Preferences> PreferencesSaved;

        /// <summary>
        /// The global search hot key and its label. No hot key is registered in this program, so
        /// the label stays empty and the event is not raised.
        /// </summary>
        public static event Action SearchHotKeyPressed;

        public static string QueryHotkeyText { get; } = string.Empty;

        /// <summary>
        /// The tray corner the widget was last placed against.
        /// </summary>
        public static Point SystemTrayCornerPoint { get; set; }

        /// <summary>
        /// True once Windows ends the session; work that needs the dispatcher is skipped then.
        /// </summary>
        public static bool SessionEnds { get; private set; }

        public static global::App.TaskbarVM TaskbarVM { get; private set; }

        /// <summary>
        /// Setting a different mode tells every AppModeChangedEvent subscriber.
        /// </summary>
        public AppModeEnum AppMode
        {
            get => _mAppMode;
            set
            {
                if (_mAppMode == value) return;
                _mAppMode = value;
                AppModeChangedEvent?.Invoke(value);
            }
        }

        public string UpgradeVersion { get; private set; }

        public WidgetStatusStateEnum WidgetStatusState { get; private set; }

        public bool IsSyncing { get; private set; }

        /// <summary>
        /// The culture the UI's texts are shown in (e.g. "en-US").
        /// </summary>
        public string LocalizationLanguage { get; private set; }

        public static void SendAppMessage(string message, object parameter)
        {
            MessageMediator.Send(AppMessageComposer.ComposeMessage(message, parameter));
        }

        /// <summary>
        /// Returns the message's name; parameter gets its payload as JSON text ("" for null).
        /// </summary>
        public static string CrackAppMessage(string json, out string parameter)
        {
            var appMessage = new AppMessageCracker().CrackMessage(json);
            parameter = appMessage.Parameter;
            return appMessage.Message;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            TheApp = this;
            LocalizationLanguage = CultureInfo.CurrentUICulture.Name;
            MessageMediator = new UCMessageMediator();
            MessageMediator.MessageReceived += OnAppMessageReceived;

            // Dialogs need an owner window with a handle; it is never shown.
            var dialogOwner = new Window();
            new WindowInteropHelper(dialogOwner).EnsureHandle();
            var dialogService = new DialogService(dialogOwner);
            dialogService.Register<OkDialogViewModel, OkDialog>();
            dialogService.Register<YesNoDialogViewModel, YesNoDialog>();
            dialogService.Register<OpenLinkDialogViewModel, OpenLinkDialog>();
            dialogService.Register<CBFSMountingErrorDialogViewModel, CBFSMountingErrorDialog>();

            _mWidgetViewModel = new UCWidgetVM { IsStartingUp = true };
            var widget = new UCWidget(_mWidgetViewModel, welnoVelServiceStarted: false);
            UCWidgetVM.ViewDispatcher = widget.Dispatcher;
            TaskbarVM = new global::App.TaskbarVM(widget, new TrayIconsFacade());
        }

        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            SessionEnds = true;
            base.OnSessionEnding(e);
        }

        /// <summary>
        /// Runs on every way out: the exit command, the session's end.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            TaskbarVM?.Dispose();
            base.OnExit(e);
        }

        /// <summary>
        /// Messages may be sent from any thread; they are handled in order on the UI thread.
        /// </summary>
        private void OnAppMessageReceived(string jsonMessage)
        {
            var message = CrackAppMessage(jsonMessage, out var parameter);
            Dispatcher.InvokeAsync(() => HandleAppMessage(message, parameter));
        }

        private void HandleAppMessage(string message, string parameter)
        {
            switch (message)
            {
                case "HideWidgetWindow":
                    TaskbarVM.HideWidget();
                    break;
                case "UpdateWidgetTabState":
                    _mWidgetViewModel.FireTabChanged();
                    break;
                case "ExecuteExit":
                    Shutdown();
                    break;
            }
        }

        /// <summary>
        /// Payload of Core's connected-folder change event.
        /// </summary>
        public class ECDriveEventData
        {
            public string DriveId { get; set; }
        }
    }
}
