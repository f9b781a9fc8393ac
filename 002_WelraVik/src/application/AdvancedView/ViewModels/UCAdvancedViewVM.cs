/*
 * View model for the advanced view window, with a companion static message channel. InitData
 * copies the drive's turbo flag and id and loads the turbo sub-view-model. Widget code elsewhere
 * posts JSON command envelopes through AdvancedViewMessages. OnWidgetMessage unpacks each envelope
 * and shows its text as an info, error or warning action message on the view's dispatcher.
 * OnClosed detaches from the shared mediator and closes TurboVm, and a guard makes repeat calls do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.WidgetMessageBox;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.application.AdvancedView.ViewModels
{
    class UCAdvancedViewVM : TabObservableObject
    {
        /// <summary>
        /// Works with _mClosed so the close steps run at most once: _mClosed handles later calls
        /// cheaply, and the body runs only when FalseToTrue returns true.
        /// </summary>
        private readonly WelraVik.Utils.AtomicBoolean _mClosing = new WelraVik.Utils.AtomicBoolean(false);

        private System.Windows.Threading.Dispatcher _mViewDispatcher;
        private bool _mClosed = false;
        private bool _mIsTurboEnabled = false;
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;

        enum AdvancedViewTab
        {
            Undefined,
            ConnectionDetailsTab
        };

        /// <summary>
        /// Records which tab has already loaded its data, so selecting the same tab again does not
        /// call TurboVm.InitData a second time.
        /// </summary>
        private AdvancedViewTab _mLastTab = AdvancedViewTab.Undefined;

        /// <summary>
        /// Backing store for the tab "checked" properties, keyed by property name and read and
        /// written through GetTabChecked and SetTabChecked. Connection details starts checked.
        /// </summary>
        private readonly Dictionary<string, bool> _mTabCheckedDictionary = new Dictionary<string, bool>()
        {
            {"ConnectionDetailsTabChecked", true},
            {"ConnectedFoldersTabChecked", false}
        };

        public UCAdvancedViewVM(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery, 
            IShowActionMessageCommand showActionMessageCommand,
            IViewModel actionMessageViewModel, 
            IWidgetMessageBoxOwner widgetMessageBoxOwner,
            IWidgetMessageFacade widgetMessageFacade)
        {
            TurboVm = new UCTurboAdvancedViewVM(getConnectedDrivesWELNOVELQuery, widgetMessageFacade );

            // This static mediator keeps a reference to the instance. OnClosed
            // unsubscribes, so the instance stays reachable until it is closed.
            AdvancedViewMessages.Mediator.MessageReceived += OnWidgetMessage;
            TabChangedEvent += OnAdvancedViewTabChanged;

            _mShowActionMessageCommand = showActionMessageCommand;
            ActionMessageViewModel = actionMessageViewModel;
            WidgetMessageOwnerViewModel = widgetMessageBoxOwner;
        }

        public bool IsTurboEnabled
        {
            get => _mIsTurboEnabled;
            set
            {
                _mIsTurboEnabled = value;
                OnPropertyChanged(nameof(IsTurboEnabled));
            }
        }
        public string DriveId { get; set; }
        public UCTurboAdvancedViewVM TurboVm { get; }
        public IViewModel ActionMessageViewModel { get; }
        public IWidgetMessageBoxOwner WidgetMessageOwnerViewModel { get; set; }

        public Dispatcher ViewDispatcher
        {
            get => _mViewDispatcher;
            // Passes the dispatcher on to TurboVm as well, so both view models marshal work onto
            // the same UI thread.
            set
            {
                _mViewDispatcher = value;
                TurboVm.ViewDispatcher = value;
            }
        }

        public bool ConnectionDetailsTabChecked
        {
            get => GetTabChecked(_mTabCheckedDictionary, nameof(ConnectionDetailsTabChecked));
            set => SetTabChecked(_mTabCheckedDictionary, value, nameof(ConnectionDetailsTabChecked));
        }

        /// <summary>
        /// Uses the same guarded close path, so it does nothing if OnClosed has already run.
        /// </summary>
        ~UCAdvancedViewVM()
        {
            OnClosed();
        }

        /// <summary>
        /// A null drive gives turbo off and an empty DriveId. TurboVm.InitData is awaited in every
        /// case, even with an empty id.
        /// </summary>
        public async Task InitData(Drive drive)
        {
            
            IsTurboEnabled = drive?.IsTurboEnabled ?? false;
            DriveId = drive?.DriveId ?? String.Empty;

            await TurboVm.InitData(DriveId);

            if (IsTurboEnabled)
            {
                //default open tab
                _mLastTab = AdvancedViewTab.ConnectionDetailsTab;
                ConnectionDetailsTabChecked = true;
            }
        }

        /// <summary>
        /// Unsubscribes from the static mediator and closes TurboVm. Without the unsubscribe, the
        /// mediator would keep delivering messages to this instance.
        /// </summary>
        public void OnClosed()
        {
            if (_mClosed)
            {
                return;
            }

            if (_mClosing.FalseToTrue())
            {
                _mClosed = true;

                AdvancedViewMessages.Mediator.MessageReceived -= OnWidgetMessage;
                TurboVm.OnClosed();
            }
        }

        /// <summary>
        /// The parameter is the JSON text of the envelope's Parameter object, such as
        /// {"Message":"x"}. If ViewDispatcher is still null, no message is shown.
        /// </summary>
        private void OpenActionMessageBox(string parameter, ActionMessageType type = ActionMessageType.Info )
        {
            ViewDispatcher?.Invoke(() =>
            {
                var widgetMessage = (string)JObject.Parse(parameter)["Message"];

                // A missing, null or empty Message shows nothing.
                if (string.IsNullOrEmpty(widgetMessage))
                {
                    return;
                }

                _mShowActionMessageCommand.Show(widgetMessage, type);
            });
        }

        /// <summary>
        /// Async void event handler. Only the connection details tab is handled, and re-selecting
        /// the tab that is already loaded is ignored.
        /// </summary>
        protected async void OnAdvancedViewTabChanged(TabChangedEventData data)
        {
            if (data == null)
            {
                return;
            }

            if (data.PropertyChecked == nameof(ConnectionDetailsTabChecked))
            {
                if (_mLastTab == AdvancedViewTab.ConnectionDetailsTab)
                {
                    return;
                }

                _mLastTab = AdvancedViewTab.ConnectionDetailsTab;
                await TurboVm.InitData(DriveId);
            }
        }

        /// <summary>
        /// Commands not listed in the switch are ignored.
        /// </summary>
        private void OnWidgetMessage(string message)
        {
            var command = AdvancedViewMessages.CrackCommandMessage(message, out var parameter);

            switch (command)
            {
                case "WidgetActionMessage":
                {
                    OpenActionMessageBox(parameter);
                }
                    break;
                case "WidgetErrorMessage":
                {
                    OpenActionMessageBox(parameter, ActionMessageType.Error);
                }
                    break;
                case "WidgetWarningMessage":
                    {
                        OpenActionMessageBox(parameter, ActionMessageType.Warning);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// A static channel for widget messages. The protected constructor keeps it from being
    /// instantiated, and every view model shares the one Mediator.
    /// </summary>
    class AdvancedViewMessages
    {
        public static readonly WelraVik.Utils.MessageMediators.IMessageMediator Mediator = new WelraVik.Utils.MessageMediators.UCMessageMediator();

        protected AdvancedViewMessages()
        {

        }

        /// <summary>
        /// Wraps the command as {"Cmd":...,"Parameter":...}. For example,
        /// ShowWidgetErrorMessage("x") sends
        /// {"Cmd":"WidgetErrorMessage","Parameter":{"Message":"x"}}.
        /// </summary>
        public static void SendCommandMessage(string command, object parameter)
        {
            Mediator.Send(JsonConvert.SerializeObject(new
            {
                Cmd = command,
                Parameter = parameter
            }));
        }

        /// <summary>
        /// Reverses SendCommandMessage. Parameter is returned as JSON text, which
        /// OpenActionMessageBox parses again to read Message.
        /// </summary>
        public static string CrackCommandMessage(string json, out string parameter)
        {
            var widgetMessage = JObject.Parse(json);

            parameter = widgetMessage["Parameter"].ToString();
            return widgetMessage["Cmd"].ToString();
        }

        public static void ShowWidgetActionMessage(string message)
        {
            SendCommandMessage("WidgetActionMessage", new { Message = message });
        }

        public static void ShowWidgetErrorMessage(string message)
        {
            SendCommandMessage("WidgetErrorMessage", new { Message = message });
        }

        public static void ShowWidgetWarningMessage(string message)
        {
            SendCommandMessage("WidgetWarningMessage", new { Message = message });
        }
    }
}
