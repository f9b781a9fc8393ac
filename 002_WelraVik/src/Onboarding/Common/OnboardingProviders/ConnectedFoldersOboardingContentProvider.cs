/*
 * Supplies the two connected-folders screens for the What's New window until SetOnboardingSeen
 * clears its stored flag; after that Get returns an empty list.
 */
using WelraVik.Onboarding.WhatsNewOnboardingViewModels;
using WelraVik.Utils;
using System.Collections.Generic;

namespace WelraVik.Onboarding.Common.OnboardingProviders
{
    public class ConnectedFoldersOboardingContentProvider : IOnboardingContentProvider
    {
        const string SettingName = "WhatsNew.ShowConnectedFoldersOnboarding";

        public IReadOnlyCollection<IOnboardingDialogContent> Get()
        {
            // A missing key defaults to true, and the cast assumes a bool is stored.
            bool showOnboarding = (bool)SettingsHelper.GetValue(SettingName, true);
            if (!showOnboarding)
                return new List<IOnboardingDialogContent>();

            return new List<IOnboardingDialogContent>
            {
                new OnboardingConnectedFoldersContentPartOneViewModel(),
                new OnboardingConnectedFoldersContentPartTwoViewModel()
            };
        }

        public void SetOnboardingSeen()
        {
            SettingsHelper.SetValue(SettingName, false);
        }
    }
}
