/*
 * Supplies the four-part in-app collaboration onboarding, gated by a stored flag and by a 24-hour
 * snooze after a skip. The first skip stores the current time, which hides the content until 24
 * hours have passed. A second skip, or marking it seen, clears the show flag permanently.
 */
using WelraVik.Onboarding.CollaborationOnboardingInAppViewModels;
using WelraVik.Utils;
using System;
using System.Collections.Generic;

namespace WelraVik.Onboarding.Common.OnboardingProviders
{
    internal class CollaborationOnboardingInAppProvider : IOnboardingContentProviderAllowsSkip
    {
        private const string _mSettingName = "InApp.ShowCollaborationOnboarding";
        private const string _mLastTimeSkippedSettingName = "InApp.TimeSkippedCollaborationOnboarding";

        public IReadOnlyCollection<IOnboardingDialogContent> Get()
        {
            var shareLinksContents = new List<IOnboardingDialogContent>();
            // The cast assumes a bool is stored; a missing key defaults to true.
            bool showCollaborationOnboarding = (bool)SettingsHelper.GetValue(_mSettingName, true);
            // Both the flag and the snooze must pass, otherwise an empty list is returned.
            if (showCollaborationOnboarding && Did24HoursPassFromLastSkip())
            {
                shareLinksContents.Add(new CollaborationOnboardingInAppContentPartOne());
                shareLinksContents.Add(new CollaborationOnboardingInAppContentPartTwo());
                shareLinksContents.Add(new CollaborationOnboardingInAppContentPartThree());
                shareLinksContents.Add(new CollaborationOnboardingInAppContentPartFour());
            }

            return shareLinksContents;
        }

        private bool Did24HoursPassFromLastSkip()
        {
            var timeFromLastSkipOrNull = SettingsHelper.GetValue(_mLastTimeSkippedSettingName, null);
            if (timeFromLastSkipOrNull is DateTime timeFromLastSkip)
                return (DateTime.Now - timeFromLastSkip).TotalHours >= 24;
            // No stored time, or a stored value that is not a DateTime, counts as the window
            // having passed.
            return true;
        }

        public void SetOnboardingSeen()
        {
            SettingsHelper.SetValue(_mSettingName, false);
        }

        public void SetOnboardingSkipped()
        {
            // Only the first skip records a time, and it is never overwritten; any later skip
            // turns the onboarding off instead.
            if (SettingsHelper.GetValue(_mLastTimeSkippedSettingName, null) is null)
                SettingsHelper.SetValue(_mLastTimeSkippedSettingName, DateTime.Now);
            else
                SettingsHelper.SetValue(_mSettingName, false);
        }
    }
}
