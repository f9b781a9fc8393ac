/*
 * Drives the collaboration in-app onboarding dialog on top of OnboardingVM's paging. The dialog
 * can close in two ways. Skipping sets WasSkipped and closes with a true result. Closing the
 * window gives a false result and leaves WasSkipped false. The learn-more link is hidden on the
 * last page.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Common;
using Common.Dialog;
using WelraVik.Onboarding.Common;

namespace WelraVik.Onboarding.CollaborationOnboardingInAppViewModels
{
    public class CollaborationOnboardingInAppVM : OnboardingVM
    {
        public bool DontShowThisAgainChecked { get; set; } = true;

        public bool WasSkipped { get; private set; } = false;

        /// <summary>
        /// The last page never shows learn-more, even when the base class would show it.
        /// </summary>
        public override bool IsLearnMoreVisible => !IsOnLastScreen && base.IsLearnMoreVisible;

        private ICommand _mSkipTutorialCommand;
        public ICommand SkipTutorialCommand => _mSkipTutorialCommand ??
                (_mSkipTutorialCommand = new RelayCommand(o => true, ExecuteSkipTutorialCommand));
        
        private void ExecuteSkipTutorialCommand(object obj)
        {
            // This is set before the close event is raised, so a CloseRequested handler that reads
            // WasSkipped already sees true.
            WasSkipped = true;
            RaiseCloseRequestedEvent(this, new DialogCloseRequestedEventArgs(true));
        }

        /// <summary>
        /// A false result marks this as a plain window close, which the caller can tell apart from
        /// skipping (true).
        /// </summary>
        protected override void ExecuteCloseWindowCommand(object obj)
        {
            RaiseCloseRequestedEvent(this, new DialogCloseRequestedEventArgs(false));
        }

        public CollaborationOnboardingInAppVM(List<IOnboardingDialogContent> onboardingDialogContents, string title) : base(onboardingDialogContents, title)
        {
            
        }
    }
}
