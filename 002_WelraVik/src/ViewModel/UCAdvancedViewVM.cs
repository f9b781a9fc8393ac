/*
 * View model for the Advanced view, which has two tabs: connection details (turbo) and connected
 * folders. Each tab is backed by a child view model that this class creates, gives the view
 * dispatcher to and initializes with the drive id. InitData picks the starting tab from the
 * drive's turbo flag. Later tab changes arrive through TabChangedEvent and load the newly checked
 * tab, and leaving the connected folders tab stops that model's pipe events. Widget commands from
 * the shared AdvancedViewMessages mediator are decoded in OnWidgetMessage and shown on the view
 * dispatcher as the widget message box or as action messages. OnClosed must run to detach from the
 * mediator and the child models, and it does its work at most once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Threading;
using Common;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json.Linq;

namespace WelraVik.ViewModel
{
    class UCAdvancedViewVM : TabObservableObject
    {
        private bool _mShowWidgetMessageBox;

        public bool ShowWidgetMessageBox
        {
            get => _mShowWidgetMessageBox;
            set
            {
                _mShowWidgetMessageBox = value;
                OnPropertyChanged(nameof(ShowWidgetMessageBox));
            }
        }

        public UCTurboAdvancedViewVM TurboVm { get; } = new UCTurboAdvancedViewVM();

        public UCConnectedFoldersVM ConnectedFoldersVm { get; } = new UCConnectedFoldersVM();

        public WidgetMessageBoxVM WidgetMessageBoxViewModel { get; } = new WidgetMessageBoxVM();

        public UCActionMessageVM ActionMessageViewModel { get; } = new UCActionMessageVM();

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

        public Dispatcher ViewDispatcher
        {
            get => _mViewDispatcher;
            set
            {
                _mViewDispatcher = value;
                // Children get the same dispatcher so their reloads also marshal onto the view
                // thread; with a null dispatcher every marshalled update here and in the children
                // does nothing.
                TurboVm.ViewDispatcher = value;
                ConnectedFoldersVm.ViewDispatcher = value;
            }
        }

        private readonly AtomicBoolean _mClosing = new AtomicBoolean(false);

        /// <summary>
        /// Initial checked state of each tab property, keyed by property name; it is read and
        /// written only through the base class GetTabChecked and SetTabChecked.
        /// </summary>
        private readonly Dictionary<string, bool> _mTabCheckedDictionary = new Dictionary<string, bool>
        {
            { nameof(ConnectionDetailsTabChecked), true },
            { nameof(ConnectedFoldersTabChecked), false }
        };

        private Dispatcher _mViewDispatcher;

        public bool ConnectionDetailsTabChecked
        {
            get => GetTabChecked(_mTabCheckedDictionary, nameof(ConnectionDetailsTabChecked));
            set => SetTabChecked(_mTabCheckedDictionary, value, nameof(ConnectionDetailsTabChecked));
        }

        public bool ConnectedFoldersTabChecked
        {
            get => GetTabChecked(_mTabCheckedDictionary, nameof(ConnectedFoldersTabChecked));
            set => SetTabChecked(_mTabCheckedDictionary, value, nameof(ConnectedFoldersTabChecked));
        }

        public UCAdvancedViewVM()
        {
            // subscribe to widget message box events
            WidgetMessageBoxViewModel.CloseButtonPressed += OnWidgetMessageBoxCloseButtonPressed;

            // subscribe to events
            AdvancedViewMessages.Mediator.MessageReceived += OnWidgetMessage;

            // tab events
            TabChangedEvent += OnAdvancedViewTabChanged;
        }

        /// <summary>
        /// The finalizer closes the child view models and unsubscribes handlers. The mediator
        /// subscription is removed in OnClosed; until then the mediator keeps this instance alive
        /// and this finalizer may not run while it is registered.
        /// </summary>
        ~UCAdvancedViewVM()
        {
            OnClosed();
        }

        public async Task InitData(Drive drive)
        {
            // A null drive is treated as turbo off with an empty drive id, so the connected
            // folders tab is loaded.
            IsTurboEnabled = drive?.IsTurboEnabled ?? false;
            DriveId = drive?.DriveId ?? string.Empty;

            // turbo tab by default
            if (IsTurboEnabled)
            {
                // _mLastTab is set before the tab is checked, so if checking raises
                // TabChangedEvent, OnAdvancedViewTabChanged sees this tab as already current and
                // skips a second InitData.
                _mLastTab = AdvancedViewTab.ConnectionDetailsTab;
                ConnectionDetailsTabChecked = true;
                await TurboVm.InitData(DriveId);
            }
            else
            {
                _mLastTab = AdvancedViewTab.ConnectedFoldersTab;
                ConnectedFoldersTabChecked = true;
                await ConnectedFoldersVm.InitData(DriveId);
                ConnectedFoldersVm.StartEvents();
            }
        }

        private bool _mClosed;
        private bool _mIsTurboEnabled;

        public void OnClosed()
        {
            // _mClosed gives a quick exit after cleanup; _mClosing lets only the caller whose
            // FalseToTrue succeeds run the cleanup when OnClosed is entered from more than one
            // place, such as the finalizer and the view.
            if (_mClosed)
            {
                return;
            }

            if (_mClosing.FalseToTrue())
            {
                _mClosed = true;
                TurboVm.OnClosed();
                ConnectedFoldersVm.OnClosed();

                // unsubscribe to widget message box events
                WidgetMessageBoxViewModel.CloseButtonPressed -= OnWidgetMessageBoxCloseButtonPressed;

                // unsubscribe to events
                AdvancedViewMessages.Mediator.MessageReceived -= OnWidgetMessage;
            }
        }

        private void OpenWidgetMessageBox(string parameter)
        {
            // Invoke runs the update synchronously on the view thread; with no dispatcher set,
            // nothing is shown.
            ViewDispatcher?.Invoke(() =>
            {
                WidgetMessageBoxViewModel.InitData(parameter);
                ShowWidgetMessageBox = true;
            });
        }

        private void CloseWidgetMessageBox()
        {
            ViewDispatcher?.Invoke(() =>
            {
                ShowWidgetMessageBox = false;
            });
        }

        private void OpenActionMessageBox(string parameter, ActionMessageType type = ActionMessageType.Info)
        {
            ViewDispatcher?.Invoke(() =>
            {
                // The payload must be a JSON object; a missing, null or empty Message shows
                // nothing.
                var message = (string) JObject.Parse(parameter)["Message"];
                if (string.IsNullOrEmpty(message))
                {
                    return;
                }

                ActionMessageViewModel.ShowActionMessage(message, type);
            });
        }

        private enum AdvancedViewTab
        {
            Undefined,
            ConnectionDetailsTab,
            ConnectedFoldersTab
        }

        private AdvancedViewTab _mLastTab = AdvancedViewTab.Undefined;

        /// <summary>
        /// async void because this is an event handler, so exceptions from the child InitData calls
        /// are not returned to whoever raised the event.
        /// </summary>
        private async void OnAdvancedViewTabChanged(TabChangedEventData data)
        {
            if (data == null)
            {
                return;
            }

            // initialize newly checked tab
            switch (data.PropertyChecked)
            {
                case nameof(ConnectionDetailsTabChecked):
                    // Reselecting the current tab returns here, before the cleanup loop for
                    // unchecked tabs below.
                    if (_mLastTab == AdvancedViewTab.ConnectionDetailsTab)
                    {
                        return;
                    }
                    _mLastTab = AdvancedViewTab.ConnectionDetailsTab;
                    await TurboVm.InitData(DriveId);
                    break;
                case nameof(ConnectedFoldersTabChecked):
                    if (_mLastTab == AdvancedViewTab.ConnectedFoldersTab)
                    {
                        return;
                    }
                    _mLastTab = AdvancedViewTab.ConnectedFoldersTab;
                    await ConnectedFoldersVm.InitData(DriveId);
                    ConnectedFoldersVm.StartEvents();
                    break;
            }

            // cleanup associated tab vm
            foreach (var checkedProperty in data.PropertiesUnchecked)
            {
                // Only the connected folders tab holds event subscriptions, so it is the only tab
                // with cleanup; it stops receiving pipe events while hidden, and StartEvents runs
                // again when it is rechecked.
                switch (checkedProperty)
                {
                    case nameof(ConnectedFoldersTabChecked):
                        ConnectedFoldersVm.StopEvents();
                        break;
                }
            }
        }

        private void OnWidgetMessageBoxCloseButtonPressed(string sender, string action, bool? checkbox = null)
        {
            // If the mediator delivers this response back to this instance, OnWidgetMessage has no
            // case for WidgetMessageResponse, so this class ignores it.
            AdvancedViewMessages.SendWidgetMessageResponse(sender, action, checkbox);
            ShowWidgetMessageBox = false;
        }

        private void OnWidgetMessage(string message)
        {
            // payload is the Parameter as JSON text; commands without a case below, such as
            // WidgetMessageResponse, pass through the switch untouched.
            var action = AdvancedViewMessages.CrackCommandMessage(message, out string payload);
            if (action == null)
            {
                return;
            }

            switch (action)
            {
                case AdvancedViewMessages.WidgetMessageBox:
                    OpenWidgetMessageBox(payload);
                    break;
                case AdvancedViewMessages.WidgetCloseMessageBox:
                    CloseWidgetMessageBox();
                    break;
                case AdvancedViewMessages.WidgetActionMessage:
                    OpenActionMessageBox(payload);
                    break;
                case AdvancedViewMessages.WidgetErrorMessage:
                    OpenActionMessageBox(payload, ActionMessageType.Error);
                    break;
                case AdvancedViewMessages.WidgetWarningMessage:
                    OpenActionMessageBox(payload, ActionMessageType.Warning);
                    break;
            }
        }

        /// <summary>
        /// The Conditional attributes keep calls to this method only when DEBUG or one of the two
        /// target symbols is defined.
        /// </summary>
        [Conditional("DEBUG"), Conditional("CYSAVIK_TARGET_QA"), Conditional("CYSAVIK_TARGET_STAGING")]
        public void InitDesignData()
        {
            // so we don't track tab changes re: logging
            TabChangedEvent -= OnAdvancedViewTabChanged;

            // one or the other
            IsTurboEnabled = true;
            if (IsTurboEnabled)
            {
                ConnectionDetailsTabChecked = true;
            }
            else
            {
                ConnectedFoldersTabChecked = true;
            }
        }
    }
}
