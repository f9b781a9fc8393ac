/*
 * Tip that shows the search hotkey while the query box is empty and before any search. Its title
 * is the hotkey text, cached and refreshed when the app reports a hotkey text change. Pressing the
 * hotkey dismisses the tip just as closing it does, marking it seen.
 */
using WelraVik.application.Home.ViewModels;
using WelraVik.Utils;

namespace WelraVik.Onboarding.ViewModels
{
    class SearchTipPopupVM : OnboardingPopupVM<UCHomeVM>
    {
        private const string SettingName = "HomeView.ShowHotKeyTip";

        public UCHomeVM UCHomeVM { get; }
                   
        private string _mTitle;
        /// <summary>
        /// Cached on first read. OnAppMessageReceived replaces the cached value.
        /// </summary>
        public string Title => _mTitle ?? (_mTitle = App.QueryHotkeyText);

        public override bool CanShow => SettingValue 
                                        && !UCHomeVM.IsAnyDropDownOpen
                                        && UCHomeVM.ShowOnboardingPopups
                                        && UCHomeVM.ShowSearchTextBox 
                                        && string.IsNullOrEmpty(UCHomeVM.QueryText)
                                        && !UCHomeVM.SkippedFilesWindowOpen
                                        && !UCHomeVM.ShowQueryResultPanel;

        protected override void ExecuteCloseCommand(object obj)
        {
            SetPopupSeen();
            OnCloseRequested(this, null);
        }

        /// <summary>
        /// Only the "QueryHotkeyTextChanged" response type refreshes the title. Every other message
        /// is ignored.
        /// </summary>
        private void OnAppMessageReceived(string jsonMessage)
        {
            string action;

            var responseType = App.CrackAppMessage(jsonMessage, out action);
            if (responseType == "QueryHotkeyTextChanged")
            {
                _mTitle = App.QueryHotkeyText;
                OnPropertiesChanged(nameof(Title));
            }
        }
        private void OnSearchHotKeyPressed()
        {
            // The guard stops repeated hotkey presses from raising CloseRequested again after the
            // tip is already seen.
            if (SettingValue)
            {
                ExecuteCloseCommand(null);
            }
        }

        public SearchTipPopupVM(UCHomeVM homeVM) : base(SettingName)
        {
            UCHomeVM = homeVM;
            App.MessageMediator.MessageReceived += OnAppMessageReceived;
            App.SearchHotKeyPressed += OnSearchHotKeyPressed;
        }
    }
}
