/*
 * Supplies the three collaboration screens for the What's New window while its stored flag, which
 * defaults to true, is set. SetOnboardingSeen clears the flag, so later calls return an empty
 * list.
 */
using System.Collections.Generic;
using WelraVik.Onboarding.WhatsNewOnboardingViewModels;
using WelraVik.Utils;

namespace WelraVik.Onboarding.Common.OnboardingProviders
{
    internal class CollaborationOnboardingProvider : IOnboardingContentProvider
    {
        private const string _mSettingName = "WhatsNew.ShowCollaborationOnboarding";

        public IReadOnlyCollection<IOnboardingDialogContent> Get()
        {
            var collaborationContents = new List<IOnboardingDialogContent>();
            // The cast assumes a bool is stored under this key.
            bool showCollaborationOnboarding = (bool)SettingsHelper.GetValue(_mSettingName, true);
            if (showCollaborationOnboarding)
            {
                collaborationContents.Add(new OnboardingCollaborationContentPartOneVM());
                collaborationContents.Add(new OnboardingCollaborationContentPartTwoVM());
                collaborationContents.Add(new OnboardingCollaborationContentPartThreeVM());
            }

            return collaborationContents;
        }


        public void SetOnboardingSeen()
        {
            SettingsHelper.SetValue(_mSettingName, false);
        }
    }
}
