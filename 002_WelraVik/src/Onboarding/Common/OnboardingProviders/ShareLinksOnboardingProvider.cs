/*
 * Supplies the single share-links screen for the What's New window while its stored flag, which
 * defaults to true, is set; SetOnboardingSeen clears it for good.
 */
using WelraVik.Onboarding.WhatsNewOnboardingViewModels;
using WelraVik.Utils;
using System.Collections.Generic;

namespace WelraVik.Onboarding.Common.OnboardingProviders
{
    internal class ShareLinksOnboardingProvider : IOnboardingContentProvider
    {
        private const string _mSettingName = "WhatsNew.ShowShareLinksOnboarding";
        public IReadOnlyCollection<IOnboardingDialogContent> Get()
        {
            var shareLinksContents = new List<IOnboardingDialogContent>();
            // A missing key yields true, so the screen appears until it is marked seen.
            bool showShareLinksOnboarding = (bool)SettingsHelper.GetValue(_mSettingName, true);
            if (showShareLinksOnboarding)
                shareLinksContents.Add(new OnboardingShareLinksContentVM());
            return shareLinksContents;
        }

        public void SetOnboardingSeen()
        {
            SettingsHelper.SetValue(_mSettingName, false);
        }
    }
}
