/*
 * Decides whether to open the What's New window, and opens it. Every connected drive must have
 * acquired its cloud config and must allow onboarding, and the first call that gets past the
 * cloud-config check uses up a one-time flag. It then gathers content from three providers, builds
 * the view model with a version-based title, and activates the window only when there is content.
 * Closing the dialog marks every provider's content as seen.
 */
using Common;
using Common.Dialog;
using WelraVik.IPC;
using WelraVik.IPC.Queries;
using WelraVik.Onboarding.Common;
using WelraVik.Onboarding.Common.OnboardingProviders;
using WelraVik.Onboarding.WhatsNewOnboardingViewModels;
using WelraVik.Properties;
using WelraVik.Registry;
using WelraVik.Registry.Queries;
using WelraVik.Utils;
using WelraVik.View.Onboardings.WhatsNewOnboarding;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace WelraVik.Onboarding.OnboardingManagers
{
    public class WhatsNewOnboardingManager : IOnboardingWindowManager
    {
        private readonly IGetEDVersionQuery _mWELNOVELVersionQuery;
        private readonly IGetConnectedDrivesWELNOVELQuery _mConnectedDrivesWELNOVELQuery;

        private WhatsNewOnboardingWindow _mWhatsNewWindow;
        private WhatsNewOnboardingVM _mWhatsNewVM;
        private HashSet<IOnboardingContentProvider> _mOnboardingContentProviders;
        /// <summary>
        /// Flips once; later calls skip even if the first one ended up showing nothing.
        /// </summary>
        AtomicBoolean _mWasChecked = new AtomicBoolean(false);

        public WhatsNewOnboardingManager(IGetEDVersionQuery edVersionQuery, IGetConnectedDrivesWELNOVELQuery connectedDrivesWELNOVELQuery)
        {
            _mWELNOVELVersionQuery = edVersionQuery;
            _mConnectedDrivesWELNOVELQuery = connectedDrivesWELNOVELQuery;
        }

        /// <summary>
        /// This method is called to display a window with new features onboarding screens
        /// </summary>
        public async Task ShowOnboardings()
        {
            // The || short-circuits, so the one-time flag is used up only after the cloud-config
            // check passes; calls made before the drives report their config do not use it.
            var skip = !await GetAllCloudConfigAcquired() || !_mWasChecked.FalseToTrue();
            if (!skip)
                skip = !await GetShowOnboarding();

            if (skip)
                return;

            var window_title = BuildTitle();

            // Kept in a field because OnCloseRequested reads it; HashSet does not guarantee
            // enumeration order, so screen order is not fixed by this listing.
            _mOnboardingContentProviders = new HashSet<IOnboardingContentProvider>
            {
                new ShareLinksOnboardingProvider(),
                new CollaborationOnboardingProvider(),
                new ConnectedFoldersOboardingContentProvider(),
            };
            // Each provider returns an empty list when its flag is cleared, so the combined list
            // may be empty.
            var contents = _mOnboardingContentProviders.SelectMany(p => p.Get()).ToList();
            _mWhatsNewVM = new WhatsNewOnboardingVM(contents, window_title);
            // Subscribed before the CanShow check, so the handler is attached even when no window
            // opens.
            _mWhatsNewVM.CloseRequested += OnCloseRequested;
            if (!_mWhatsNewVM.CanShow)
                return;

            _mWhatsNewWindow = new WhatsNewOnboardingWindow(_mWhatsNewVM);
            SystemWindows.GlobalActivate(_mWhatsNewWindow);
        }

        private async Task<bool> GetAllCloudConfigAcquired()
        {
            var drives = await _mConnectedDrivesWELNOVELQuery.Get();
            // No connected drives counts as not acquired, so nothing is shown.
            return drives.Count > 0 && drives.All(drive => drive.CloudConfigAcquired);
        }

        private async Task<bool> GetShowOnboarding()
        {
            var drives = await _mConnectedDrivesWELNOVELQuery.Get();
            // Every drive must allow onboarding; one drive that does not is enough to skip.
            return drives.Count > 0 && drives.All(drive => drive.ShowOnboarding);
        }

        private void OnCloseRequested(object sender, DialogCloseRequestedEventArgs e)
        {
            // Marks every provider seen whatever the close result, so each provider's screens do
            // not come back in later windows.
            _mOnboardingContentProviders.ToList().ForEach(p => p.SetOnboardingSeen());
        }

        /// <summary>
        /// Build title : 
        /// "{ApplicationName} {major}.{minor} - Whats new !"
        /// </summary>
        private string BuildTitle()
        {
            var welnovelVersion = _mWELNOVELVersionQuery.Get();
            // Without a version, the major.minor part is left out of the title.
            if (welnovelVersion != null)
            {
                return $"{Resources.ApplicationName} {welnovelVersion.Major}.{welnovelVersion.Minor}" +
                   $" - {Resources.OnboardingWhatsNew_Text}";
            }
            return $"{Resources.ApplicationName} - {Resources.OnboardingWhatsNew_Text}";
        }
    }
}
