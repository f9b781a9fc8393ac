/*
 * Backs the action menu dialog. It times how long the menu is shown and subscribes to click and
 * result events on every action, nested children included. It closes when a result arrives, or
 * when the window is deactivated while no action is running. On close it cancels the top-level
 * actions, logs a menu_closed event with the reason, reference and shown time, and posts a popup
 * for error results.
 */
using Common;
using Common.Dialog;
using WelraVik.IPC.Models;
using WelraVik.application.UIMessages;
using WelraVik.Utils;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WelraVik.application.CysavikActions.ViewModels
{
    public class CysavikActionsDialogViewModel : ObservableObject, IDialogRequestClose, IViewModel
    {
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        private string _mDriveID;

        private bool _mIsDialogOpen = true;
        public bool IsDialogOpen
        {
            get { return _mIsDialogOpen; }
            set
            {
                _mIsDialogOpen = value;
                OnPropertyChanged("IsDialogOpen");
            }
        }

        private List<CysavikActionViewModelBase> _mCysavikActionsList;
        /// <summary>
        /// The default reason is ClickedAway with an empty reference. If the window closes through
        /// deactivation without any action result, this default is what gets logged and what
        /// decides the popups.
        /// </summary>
        private CysavikActionsResult _mCysavikActionsResult = new CysavikActionsResult() { result = CysavikActionEnumResult.ClickedAway, referenceID = "" };
        private Stopwatch _mTimer;

        private readonly IUIMessagesFacade _mUIMessagesFacade;

        /// <summary>
        /// Set on the first click and never cleared here, so after any click deactivation no longer
        /// closes the window; only an action result does.
        /// </summary>
        private AtomicBoolean _mIsCysavikActionProcessing = new AtomicBoolean(false);

        public CysavikActionsDialogViewModel(string driveID, List<CysavikActionViewModelBase> cysavikActions, IUIMessagesFacade uiMessagesFacade)
        {
            this._mDriveID = driveID;
            this._mCysavikActionsList = cysavikActions;

            // Started in the constructor, so shown_for measures the time from construction to the
            // call to ShowErrorsAndRaportBQ.
            this._mTimer = new Stopwatch();
            this._mTimer.Start();

            this._mUIMessagesFacade = uiMessagesFacade;

            LogEventHelper.LogEvent("file_level_ui", "menu_shown", _mDriveID);

            SubscribeToActionEvents(_mCysavikActionsList);
        }

        private void CloseWindow()
        {
            // Only direct list members are cancelled here, not children of a group, unlike in
            // SubscribeToActionEvents which recurses.
            foreach (var action in _mCysavikActionsList)
            {
                action.Cancel();
            }
            // Logging and popups happen before CloseRequested is raised.
            ShowErrorsAndRaportBQ();

            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true));
        }

        public void OnDeactivated()
        {
            // While an action is running, losing focus keeps the dialog alive so that the action's
            // result can still be reported.
            if (!_mIsCysavikActionProcessing.SafeValue)
            {
                CloseWindow();
            }
        }

        private void SubscribeToActionEvents(IEnumerable<CysavikActionViewModelBase> actions)
        {
            foreach (var action in actions)
            {
                action.SetActionClickedEvent += () =>
                {
                    _mIsCysavikActionProcessing.SafeValue = true;
                    // Invoke waits for the UI thread. The dialog is hidden through IsDialogOpen
                    // while this view model stays subscribed, waiting for the result.
                    System.Windows.Application.Current.Dispatcher.Invoke(() => { IsDialogOpen = false; });
                };

                action.SetActionResultEvent += (object _, CysavikActionsResult result) =>
                {
                    // The result is stored before CloseWindow, so the logging and popups in
                    // ShowErrorsAndRaportBQ use it.
                    _mCysavikActionsResult = result;
                    CloseWindow();
                };

                // The recursion subscribes nested menus at any depth; only CysavikActionViewModel
                // entries carry children.
                if (action is CysavikActionViewModel actionViewModel)
                {
                    SubscribeToActionEvents(actionViewModel.Children);
                }
            }
        }

        public void ShowErrorsAndRaportBQ()
        {
            // Elapsed is read before the timer is stopped.
            var shownTimeSeconds = _mTimer.Elapsed.TotalSeconds;
            _mTimer.Stop();

            LogEventHelper.LogEvent("file_level_ui", "menu_closed", _mDriveID, new JObject(
                    new JProperty("reason", _mCysavikActionsResult.result.GetEnumDescription()),
                    new JProperty("reference_id", _mCysavikActionsResult.referenceID),
                    new JProperty("shown_for", shownTimeSeconds)
                   )
            );

            // Unlock denial is checked before the general branch, so it gets its own popup with
            // the file name. Other results ordered above Success in the enum get the generic
            // popup, and the rest show nothing.
            if (_mCysavikActionsResult.result == CysavikActionEnumResult.UnlockPermissionDenied)
            {
                ShowUnlockFailedPopup(_mCysavikActionsResult.fileName, _mCysavikActionsResult.isMultipleFilesForbidden);
            }
            else if (_mCysavikActionsResult.result > CysavikActionEnumResult.Success)
            {
                // The resource key is built from the enum description, so each error value needs a
                // matching "CysavikActions_<description>_Message" resource.
                ShowUserPopup("CysavikActions_" + _mCysavikActionsResult.result.GetEnumDescription() + "_Message");
            }
        }

        private void ShowUnlockFailedPopup(string fileName, bool isMultiple)
        {
            // For one file, the single-file resource gets a filename parameter, with empty text
            // when the name is null; several files use the plural resource with no parameters.
            var messageId = new MessageId
            {
                ResourceName = isMultiple ? "UnlockFailedMultiple_Message" : "UnlockFailed_Message",
                Parameters = !isMultiple ? new Dictionary<string, string> { { "filename", fileName ?? "" } } : null
            };

            // Posts through the application dispatcher, so the thread that raised the result does
            // not matter.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                return _mUIMessagesFacade.Post(new PostUIMessageEventData
                {
                    IsDialog = false,
                    MessageId = messageId,
                    TitleId = new MessageId { ResourceName = "UnlockFailed_Title" }
                });
            });
        }

        public List<CysavikActionViewModelBase> CysavikActionsList => _mCysavikActionsList;

        private void ShowUserPopup(string messageResourceName)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                return this._mUIMessagesFacade.Post( new PostUIMessageEventData
                {
                    IsDialog = false,
                    MessageId = new MessageId
                    {
                        ResourceName = messageResourceName
                    },
                    TitleId = new MessageId
                    {
                        ResourceName = "CysavikActionsError_Title"
                    }
                } );
            });
        }
    }
}
