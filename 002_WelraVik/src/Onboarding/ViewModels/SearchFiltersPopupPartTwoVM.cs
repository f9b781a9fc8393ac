/*
 * Second step of the search-filters tip, shown after a search while the filter button is off. Its
 * "Step 2 of 2" text is shown or hidden in OnBeforeShow, according to the popup shown before it
 * and any pending search-hotkey press. Closing it, or switching the filter button on, marks the
 * shared key seen. That ends both steps.
 */
using System.ComponentModel;
using WelraVik.application.Home.ViewModels;
using WelraVik.Properties;
using WelraVik.Utils;

namespace WelraVik.Onboarding.ViewModels
{
    internal class SearchFiltersPopupPartTwoVM : OnboardingPopupVM<UCHomeVM>
    {
        /// <summary>
        /// Set by the search hotkey and checked on the next OnBeforeShow, where it hides the step
        /// text.
        /// </summary>
        private readonly AtomicBoolean _mForceHideStepTextOnce = new AtomicBoolean(false);    

        /// <summary>
        /// Part one uses the same key. After SetPopupSeen here, part one's SettingValue re-reads
        /// the key, gets false, and so its CanShow is false as well.
        /// </summary>
        private const string SettingName = "HomeView.ShowFiltersTip";
        private readonly UCHomeVM _mUCHomeVM;

        private bool _mShouldShowStepText;
        public bool ShouldShowStepText
        {
            get { return _mShouldShowStepText; }
            set { _mShouldShowStepText = value; OnPropertyChanged(nameof(ShouldShowStepText)); }
        }

        private string _mStepText;
        public string StepText => _mStepText ?? (_mStepText = 
            string.Format(Resources.StepXofY_Text, 2, 2) ); 

        public override bool CanShow => SettingValue
                                        && !_mUCHomeVM.IsAnyDropDownOpen
                                        && _mUCHomeVM.ShowOnboardingPopups 
                                        && _mUCHomeVM.ShowSearchTextBox 
                                        && !_mUCHomeVM.FilterButtonState //Handle the "practice search" scenario.
                                        && !_mUCHomeVM.SkippedFilesWindowOpen
                                        && _mUCHomeVM.ShowQueryResultPanel; //Ensure is after a search.

        protected override void ExecuteCloseCommand(object obj)
        {
            SetPopupSeen();
            OnCloseRequested(this, null);
        }

        /// <summary>
        /// The rules are checked in order. A pending hotkey press hides the text. If the previous
        /// popup was this same type, the text is kept as it is. If it was part one, the text is
        /// shown. Anything else, including null, hides it.
        /// </summary>
        public override void OnBeforeShow(IOnboardingPopupVM<UCHomeVM> previousPopup)
        {
            // Checked first, so a hotkey press outranks the rules based on the previous popup.
            if (_mForceHideStepTextOnce.TrueToFalse())
            {
                ShouldShowStepText = false;
                return;
            }
            if (previousPopup is SearchFiltersPopupPartTwoVM)
            {
                return;
            }
            if (previousPopup is SearchFiltersPopupPartOneVM)
            {
                ShouldShowStepText = true;
                return;
            }
            ShouldShowStepText = false;
        }

        public SearchFiltersPopupPartTwoVM(UCHomeVM homeVM) : base(SettingName)
        {
            _mUCHomeVM = homeVM;
            _mUCHomeVM.PropertyChanged+= OnParentPropertyChanged;
            App.SearchHotKeyPressed += OnSearchHotKeyPressed;
            
        }
        private void OnSearchHotKeyPressed()
        {
            _mForceHideStepTextOnce.Value = true;
        }
        private void OnParentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
            // Turning the filter button on while the tip is still pending closes the tip and marks
            // it seen. The SettingValue check stops a second close once the tip is already seen.
            if (e.PropertyName == nameof(UCHomeVM.FilterButtonState) && _mUCHomeVM.FilterButtonState && SettingValue )
            {
                ExecuteCloseCommand(null);
                
            }
        }
    }
}
