/*
 * What's-new dialog built on OnboardingVM. It closes with null event arguments, and it also stays
 * hidden during a silent install. The constructor calls the base StartStopWatch.
 */
using System.Collections.Generic;
using WelraVik.Onboarding.Common;
using WelraVik.Utils;

namespace WelraVik.Onboarding.WhatsNewOnboardingViewModels
{
    public class WhatsNewOnboardingVM : OnboardingVM
    {
        protected override void ExecuteCloseWindowCommand(object obj)
        {
            RaiseCloseRequestedEvent(this, null);
        }

        /// <summary>
        /// Both conditions must hold, so a silent install suppresses the dialog even when the base
        /// allows it.
        /// </summary>
        public override bool CanShow => base.CanShow
                                        && !UCUtils.IsSilentInstall();
        
        public WhatsNewOnboardingVM(List<IOnboardingDialogContent> onboardingDialogContents, string title)
            : base(onboardingDialogContents, title)
        {
            StartStopWatch();
        }
    }
}
