/*
 * Exposes a cache configuration overlay, adding save and close commands on top of the shared base.
 * Save closes with true only when the base validation-and-save succeeds, and the close command
 * closes with false.
 */
using Common;
using Common.Dialog;
using WelraVik.application.ABCCacheConfiguration;
using System;
using System.Windows.Input;

namespace WelraVik.application.ApplicationLevelUI.ViewModels;

public class ABCCacheConfigurationOverlayViewModel : ABCCacheConfigurationViewModelBase, IOverlayViewModel
{
	public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

	public ABCCacheConfigurationOverlayViewModel(string username, string actualCysavikDomain)
		: base("ABCCacheConfigurationOverlayViewModel", username, actualCysavikDomain)
	{
	}

	public async void ExecuteSaveCommand(object o)
	{
		// Associate the Confirm command with the Validate call,
		// Only invoke CloseRequested if validation passes
		if (await ValidateAndSaveConfiguration())
		{
			CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true));
		}
	}

	/// <summary>
	/// Each read of a command property creates a new RelayCommand, and both commands can always
	/// execute.
	/// </summary>
	public ICommand SaveCommand => new RelayCommand(_ => true, o => ExecuteSaveCommand(o));
	public ICommand CloseCommand => new RelayCommand(_ => true, _ => CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(false)));
}
