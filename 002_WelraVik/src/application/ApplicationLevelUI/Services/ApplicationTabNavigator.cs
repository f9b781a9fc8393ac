/*
 * Opens the application window and asks its view model to load a custom payload into a tab, doing
 * both on the UI thread. If the app or its facade is unavailable, it logs an error and returns
 * without showing anything.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WelraVik.application.CysavikActions.Actions;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using NLog;
using System.Windows;

namespace WelraVik.application.ApplicationLevelUI.Services;

public class ApplicationTabNavigator : IApplicationTabNavigator
{
	private readonly Logger _mLogger = LogHelper.GetLogger("ApplicationTabNavigator");

	public async Task LoadCustomPayloadForTab(string targetID, string endpoint, IReadOnlyList<KeyValuePair<string, string>> loadingParameters, ShowCysavikActionsMenuEventArgs context)
	{
		var applicationLevelUIFacade = App.TheApp?.ApplicationLevelUIFacade;
		if (applicationLevelUIFacade == null)
		{
			_mLogger.Error($"Cannot open application tab '{targetID}': application UI is unavailable.");
			return;
		}

		//ALUI is owned by the UI thread - marshal the lots: show / call the viewmodel
		await await Application.Current.Dispatcher.InvokeAsync(async () =>
		{
			await applicationLevelUIFacade.ShowApplicationLevelUI();
			await applicationLevelUIFacade.ApplicationLevelUIViewModel.LoadCustomPayloadForTab(targetID, endpoint, loadingParameters, context);
		});
	}
}
