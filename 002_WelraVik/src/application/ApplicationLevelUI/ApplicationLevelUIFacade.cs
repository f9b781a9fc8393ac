/*
 * Owns the single application-level window and its view model, creating the window on first show
 * and rebuilding it after it closes. Show and close calls are serialized through one semaphore, so
 * concurrent requests cannot create two windows or close one that is still being built. Navigation
 * helpers first await the show and then drive the view model, which lives as long as the facade.
 * An onboarding manager set beforehand is run on the first successful show only.
 */
using System.Threading.Tasks;
using WelraVik.application.ApplicationLevelUI.Queries;
using WelraVik.application.ApplicationLevelUI.Services;
using WelraVik.application.ApplicationLevelUI.ViewModels;
using WelraVik.application.Notifications.ViewModels;
using WelraVik.application.Settings.Queries;
using WelraVik.application.Settings.ViewModels;
using WelraVik.application.UIMessages;
using WelraVik.application.WidgetMessageBox;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Queries;
using WelraVik.Model;
using WelraVik.Onboarding.OnboardingManagers;
using WelraVik.Utils;
using WelraVik.View.ApplicationLevelUI;
using System.Threading;

namespace WelraVik.application.ApplicationLevelUI;

/// <summary>
/// The view model is built once in the constructor and reused by every window instance, so its
/// state survives a close and reopen.
/// </summary>
public class ApplicationLevelUIFacade : IApplicationLevelUIFacade
{
	private ApplicationLevelUIViewModel _mApplicationLevelUIViewModel;
	private ApplicationLevelUIWindow _mApplicationLevelUIWindow;
	private WhatsNewOnboardingManager _mWhatsNewOnboardingManager;
	/// <summary>
	/// Flips to true the first time onboarding is scheduled, so later shows skip it.
	/// </summary>
	private readonly AtomicBoolean _mOnboardingShown = new AtomicBoolean(alreadyTrue: false);
	private readonly object _mActivationLock = new object();
	/// <summary>
	/// Initial count 1, so only one show or close runs at a time.
	/// </summary>
	private readonly SemaphoreSlim _mActivationSemaphore = new SemaphoreSlim(1);

	public ApplicationLevelUIViewModel ApplicationLevelUIViewModel => _mApplicationLevelUIViewModel;

	public bool IsAluiActiveAndNotMinimized
	{
		get
		{
			// Reads the window on the dispatcher thread synchronously; if there is no application
			// or dispatcher the null result becomes false, as does a missing window.
			return System.Windows.Application.Current?.Dispatcher?.Invoke(() => _mApplicationLevelUIWindow?.IsActive == true && _mApplicationLevelUIWindow?.WindowState != System.Windows.WindowState.Minimized) ?? false;
		}
	}

	public ApplicationLevelUIFacade(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesQuery, IGetConnectedFoldersWELNOVELQuery getConnectedFoldersWELNOVELQuery,
		IGetOfflineFoldersQuery getOfflineFoldersQuery, IGetNavigateServicesUrlWELNOVELQuery getNavigateServicesUrlQuery, SettingsViewModelBase settingsViewModel,
		IWidgetMessageBoxOwner widgetMessageOwnerViewModel, CommonWidgetAndALUIFunctionality commonFunctionality,
		global::Common.IViewModel actionMessageViewModel, IWidgetMessageFacade widgetMessageFacade, INotificationsContainerViewModel notificationsContainerViewModel,
		WebPageStateManager webPageStateManager, IGetDynamicPagesQuery getDynamicPagesQuery,
		IGetLocalFeatureFlagsQuery getLocalFeatureFlagsQuery, IGetAbcCacheStatsWELNOVELQuery getAbcCacheStatsQuery,
		IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery, IUIMessagesFacade uiMessagesFacade)
	{
		_mApplicationLevelUIViewModel = new ApplicationLevelUIViewModel(getConnectedDrivesQuery, getConnectedFoldersWELNOVELQuery, getOfflineFoldersQuery,
			getNavigateServicesUrlQuery, settingsViewModel, widgetMessageOwnerViewModel, commonFunctionality, actionMessageViewModel, widgetMessageFacade,
			notificationsContainerViewModel, webPageStateManager, getDynamicPagesQuery, getLocalFeatureFlagsQuery,
			new AbcCacheDataProvider(getConnectedDrivesQuery, getAbcCacheStatsQuery),
			new GetManuallyLockedFilesWELNOVELQuery(), new UnlockFileWELNOVELCommand(), getCauAvailabilityWELNOVELQuery, new GetAgenticCliStateWELNOVELQuery(), new InstallCysavikCliWELNOVELCommand(), uiMessagesFacade);
	}

	/// <summary>
	/// Must be called before the first show for onboarding to run; a later call only takes effect
	/// if onboarding has not yet been scheduled.
	/// </summary>
	public void SetOnboardingManager(WhatsNewOnboardingManager whatsNewOnboardingManager)
	{
		_mWhatsNewOnboardingManager = whatsNewOnboardingManager;
	}

	public async Task ShowApplicationLevelUI()
	{
		try
		{
			await _mActivationSemaphore.WaitAsync();

			if (_mApplicationLevelUIWindow == null)
			{
				// Initialization or refresh runs before each new window is built, so a reopened
				// window shows current data.
				await _mApplicationLevelUIViewModel.EnsureInitializationOrRefresh();

				_mApplicationLevelUIWindow = new ApplicationLevelUIWindow(_mApplicationLevelUIViewModel);
				// Clearing the field on close makes the next show construct a fresh window instead
				// of reusing a closed one.
				_mApplicationLevelUIWindow.Closed += delegate
				{
					_mApplicationLevelUIWindow = null;
				};
			}

			if (_mApplicationLevelUIWindow.IsVisible != true)
			{
				_mApplicationLevelUIWindow.Show();
			}

			if (_mApplicationLevelUIWindow.WindowState == System.Windows.WindowState.Minimized)
			{
				_mApplicationLevelUIWindow.WindowState = System.Windows.WindowState.Normal;
			}

			// Both restoring from minimized and activating run on every call, so showing an
			// already-open window brings it to the front.
			SystemWindows.GlobalActivate(_mApplicationLevelUIWindow);
			_mApplicationLevelUIWindow.Focus();

			if (_mWhatsNewOnboardingManager != null && _mOnboardingShown.FalseToTrue())
			{
				// Posted to the dispatcher rather than awaited, so the semaphore is released
				// before onboarding runs and onboarding cannot block other show or close calls.
				System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(async () => await _mWhatsNewOnboardingManager.ShowOnboardings()));
			}
		}
		finally
		{
			_mActivationSemaphore.Release();
		}
	}

	public async Task CloseApplicationLevelUI()
	{
		try
		{
			await _mActivationSemaphore.WaitAsync();

			if (_mApplicationLevelUIWindow != null)
			{
				// Close also raises the Closed handler, which clears the field; setting it to null
				// here as well keeps the field empty when the method returns.
				_mApplicationLevelUIWindow.Close();
				_mApplicationLevelUIWindow = null;
			}
		}
		finally
		{
			_mActivationSemaphore.Release();
		}
	}

	public async Task OpenPageUrlInALUI(string url)
	{
		// Showing completes before navigation, but the view model call itself runs outside the
		// semaphore.
		await ShowApplicationLevelUI();
		await _mApplicationLevelUIViewModel.OpenPageUrlInHomeView(url);
	}

	public async Task NavigateToUploadsTab()
	{
		await ShowApplicationLevelUI();
		_mApplicationLevelUIViewModel.NavigateToUploadsTab();
	}
}
