/*
 * Base for one-shot onboarding popups. Each popup is tied to a boolean settings key that says
 * whether it should still appear. Subclasses define CanShow and ExecuteCloseCommand. They
 * typically call SetPopupSeen to persist the dismissal and OnCloseRequested to notify listeners.
 */
using System;
using System.Windows.Input;
using Common;
using Common.Dialog;
using WelraVik.Utils;
using IDialogRequestClose = Common.Dialog.IDialogRequestClose;

namespace WelraVik.Onboarding.ViewModels
{
    public abstract class OnboardingPopupVM<TParentViewModel> : ObservableObject, IOnboardingPopupVM<TParentViewModel>, IDialogRequestClose
 
    {
        private readonly string _mSettingName;
        /// <summary>
        /// This is a cached copy of the stored flag. Within an instance it only moves from true to
        /// false, through SetPopupSeen.
        /// </summary>
        private bool _mSettingValue;
        
        public abstract bool CanShow { get; }
        
        protected abstract void ExecuteCloseCommand(object obj);

        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;
        protected virtual void OnCloseRequested(object obj, DialogCloseRequestedEventArgs e)
        {
            CloseRequested?.Invoke(obj, e);  
        }

        public bool Visible => true;

        public virtual bool SettingValue
        {
            // While the cache is true, the stored value is read on every call. A key written false
            // by another popup that shares it is therefore seen here too.
            get
            {
                //Storing this locally avoids an expensive lookup every time.
                if (!_mSettingValue) return false;  
                return (bool)SettingsHelper.GetValue(_mSettingName, true);
            }
        }

        protected void SetPopupSeen()
        {
            _mSettingValue = false;
            SettingsHelper.SetValue(_mSettingName, false);
        }

        private ICommand _mCloseCommand;
        /// <summary>
        /// The command can execute only while SettingValue is true, so it is disabled once the
        /// popup is marked seen.
        /// </summary>
        public ICommand CloseCommand => _mCloseCommand ?? 
            (  _mCloseCommand = new RelayCommand(o => SettingValue, ExecuteCloseCommand));

        public virtual void OnBeforeShow(IOnboardingPopupVM<TParentViewModel> previousPopup) {} //Default is to do nothing

        protected OnboardingPopupVM(string settingName)
        {
            _mSettingName = settingName;
            // true is passed as the fallback when reading the key.
            _mSettingValue = (bool)SettingsHelper.GetValue(_mSettingName, true);
        }
    }
    
}
