/*
 * Defines the menu entries: a base type that raises click and result events and offers a Cancel
 * hook, a badge with colour checking, and the action entry itself. The action entry's ClickCommand
 * runs its IPerformFLUIAction and turns the outcome into a CysavikActionsResult. The dialog view
 * model subscribes to both events: the click event comes before the action runs, and a result
 * reporting success or a mapped failure follows.
 */
using Common;
using WelraVik.IPC.Models;
using WelraVik.application.CysavikActions.Actions;
using WelraVik.Utils;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace WelraVik.application.CysavikActions.ViewModels
{
    public abstract class CysavikActionViewModelBase : ObservableObject
    {
        public event EventHandler<CysavikActionsResult> SetActionResultEvent;
        protected virtual void SetActionResult(CysavikActionsResult e)
        {
            SetActionResultEvent?.Invoke(this, e);
        }
        public delegate void ActionClickedHandler();
        public event ActionClickedHandler SetActionClickedEvent;
        protected virtual void SetActionClicked()
        {
            SetActionClickedEvent?.Invoke();
        }

        /// <summary>
        /// Does nothing by default; the dialog calls it on each top-level entry when it closes.
        /// </summary>
        public virtual void Cancel() { }
    }

    public class CysavikActionBadge
    {
        public CysavikActionBadge()
        {
            Text = "";
            RgbColor = new List<long> { 32, 80, 248 }; // default primary color
        }

        public CysavikActionBadge(string text, List<long> rgbColor)
        {
            Text = text;
            // Falls back to the default colour unless there are exactly three components and none
            // is above 255; for example, {300,0,0} and {32,80} both give the default.
            if (rgbColor == null || rgbColor.Count != 3 || rgbColor.Exists(o => o > 255))
            {
                RgbColor = new List<long> { 32, 80, 248 }; // default primary color
            }
            else
            {
                RgbColor = rgbColor;
            }
        }

        public string Text { get; }
        public List<long> RgbColor { get; }

        /// <summary>
        /// Null or empty text means HasBadge is false, so no badge is shown.
        /// </summary>
        public bool IsValid => !string.IsNullOrEmpty(Text);
    }

    public class CysavikActionViewModel : CysavikActionViewModelBase
    {
        private NLog.Logger _mLogger;
        private string _mIconUriPath;
        private readonly bool _mIconIsMonochromatic;
        private string _mLabel;
        private CysavikActionBadge _mBadge;
        private List<CysavikActionViewModelBase> _mChildren;
        private IPerformFLUIAction _mAction;
        private readonly string _mReferenceID = "";
        private bool _mIsDisabled;
        private readonly bool _mOpensInBrowser;

        public CysavikActionViewModel(string referenceID, string label, string iconUriPath, bool iconIsMonochromatic, List<CysavikActionViewModelBase> children, CysavikActionBadge badge, IPerformFLUIAction action, bool disabled = false, bool opensInBrowser = false)
        {
            // The logger name includes the reference ID, so each entry logs under its own name.
            this._mLogger = LogHelper.GetLogger("CysavikAction_" + referenceID);

            this._mLabel = label;
            this._mIconUriPath = iconUriPath;
            this._mIconIsMonochromatic = iconIsMonochromatic;
            // Children and badge are required, but the action may be null, which makes the entry a
            // group.
            this._mChildren = children ?? throw new ArgumentNullException(nameof(children));
            this._mBadge = badge ?? throw new ArgumentNullException(nameof(badge));
            this._mAction = action;
            this._mReferenceID = referenceID;
            this._mIsDisabled = disabled;
            this._mOpensInBrowser = opensInBrowser;
        }

        public string IconImageUriString => this._mIconUriPath;
        public bool IconIsMonochromatic => this._mIconIsMonochromatic;

        public string Label
        {
            get => this._mLabel;
            set { _mLabel = value; OnPropertyChanged("Label"); }
        }
        public bool HasBadge => _mBadge.IsValid;
        public string BadgeText => _mBadge.Text;
        public List<long> BadgeColor => _mBadge.RgbColor;

        public string ReferenceID => this._mReferenceID;
        public List<CysavikActionViewModelBase> Children => this._mChildren;
        public bool HasChildren => _mChildren.Any();
        /// <summary>
        /// An entry with an action is always visible. A group is visible only if at least one child
        /// action entry is visible, checked recursively, so a group whose children are all empty
        /// groups or other item types is hidden.
        /// </summary>
        public bool IsVisible => _mAction == null ? _mChildren.OfType<CysavikActionViewModel>().Any(c => c.IsVisible) : true;
        public IPerformFLUIAction Action => _mAction;
        public bool IsDisabled => _mIsDisabled;
        public bool OpensInBrowser => _mOpensInBrowser;

        public virtual System.Windows.Input.ICommand ClickCommand
        {
            get
            {
                // Each get creates a new command, and it cannot execute while the entry is
                // disabled.
                return new RelayCommand(o => !_mIsDisabled, async _ =>
                {
                    try
                    {
                        // A null action raises neither event, so clicking a group leaves the
                        // dialog as it is.
                        if (_mAction == null) return;

                        // Raised before Execute, so the dialog marks an action as running and
                        // hides before any awaited work; a deactivation during execution then does
                        // not close it.
                        SetActionClicked();
                        await _mAction.Execute(_mReferenceID);
                        // The Success result is what makes the dialog close and log the entry's
                        // reference.
                        this.SetActionResult(new CysavikActionsResult { result = CysavikActionEnumResult.Success, referenceID = _mReferenceID });
                    }
                    catch (FLUINoNetworkException)
                    {
                        _mLogger.Error("Internet connection is required to perform this acction: " + this._mLabel);
                        this.SetActionResult(new CysavikActionsResult { result = CysavikActionEnumResult.NoInternet, referenceID = _mReferenceID });
                    }
                    catch (FLUIUnlockPermissionDeniedException ex)
                    {
                        // fileName is set only when there is exactly one name, and the multiple
                        // flag when there are more. With no names both stay unset, and the dialog
                        // shows the single-file message with an empty file name.
                        _mLogger.Error("Unlock forbidden for " + string.Join(", ", ex.FileNames) + ". Action for " + this._mLabel + " failed");
                        SetActionResult(new CysavikActionsResult
                        {
                            result = CysavikActionEnumResult.UnlockPermissionDenied,
                            referenceID = _mReferenceID,
                            fileName = ex.FileNames.Count == 1 ? ex.FileNames[0] : null,
                            isMultipleFilesForbidden = ex.FileNames.Count > 1,
                        });
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is reported as ExecutionError. The dialog treats it
                        // like other results that are not unlock denials and looks up a popup
                        // resource from its description.
                        _mLogger.Error($"Caught exception: {ex}. Action for {this._mLabel} failed");
                        this.SetActionResult(new CysavikActionsResult { result = CysavikActionEnumResult.ExecutionError, referenceID = _mReferenceID });
                    }
                });
            }
        }
    }
}
