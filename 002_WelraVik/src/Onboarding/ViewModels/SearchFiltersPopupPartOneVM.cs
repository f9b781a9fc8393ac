/*
 * First step of the two-step search-filters tip. It shares its settings key with part two. Closing
 * it does not mark the key seen. It only refocuses the query box and raises CloseRequested with
 * null arguments. The key therefore stays true, and part two can appear after a search.
 */
using WelraVik.Properties;
using WelraVik.application.Home.ViewModels;

namespace WelraVik.Onboarding.ViewModels
{
    class SearchFiltersPopupPartOneVM : OnboardingPopupVM<UCHomeVM>
    {
        private const string SettingName = "HomeView.ShowFiltersTip";
        private readonly UCHomeVM _mUCHomeVM;

        private string _mStepText;

        /// <summary>
        /// Formats the step text once with 1 and 2 and caches the result.
        /// </summary>
        public string StepText => _mStepText ?? (_mStepText = string.Format(Resources.StepXofY_Text, 1, 2));


        /// <summary>
        /// Requires that no query result panel is showing. This is the opposite of part two, so
        /// part one appears before a search and part two appears after it.
        /// </summary>
        public override bool CanShow => SettingValue 
                                        && !_mUCHomeVM.IsAnyDropDownOpen
                                        && _mUCHomeVM.ShowOnboardingPopups
                                        && _mUCHomeVM.ShowSearchTextBox
                                        && !_mUCHomeVM.SkippedFilesWindowOpen
                                        && !_mUCHomeVM.ShowQueryResultPanel;
        protected override void ExecuteCloseCommand(object obj)
        {
            UCHomeVM.SetQueryTextFocus?.Invoke();
            // Passes null event arguments, so CloseRequested handlers receive a null e.
            OnCloseRequested(this, null);
        }

        public SearchFiltersPopupPartOneVM(UCHomeVM homeVM) : base(SettingName)
        {
            _mUCHomeVM = homeVM;
        }
    }
}
