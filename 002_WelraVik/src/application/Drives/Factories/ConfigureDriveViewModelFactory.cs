/*
 * Builds a ConfigureDriveViewModel for a drive. It passes in the shared action-message command and
 * drive query, plus a collaboration settings view model that the injected factory makes for that
 * drive's id. A new collaboration view model is made on every call, so each dialog gets its own
 * settings state.
 */
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.Drives.ViewModels;
using WelraVik.application.Drives.Configurations.CollaborationMode.Factories;
using Common;
using WelraVik.IPC.Queries;

namespace WelraVik.application.Drives.Factories
{
	public class ConfigureDriveViewModelFactory : IFactory<ConfigureDriveViewModel, ConfigureDriveViewModelCreationParameters>
	{
		public ConfigureDriveViewModelFactory
			(
				IShowActionMessageCommand showActionMessageCommand,
				IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
				ICollaborationSettingsViewModelFactory collaborationSettingsViewModelFactory
			)
		{
			// The message command and drive query are required and throw ArgumentNullException
			// when null.
			_mShowActionMessageCommand = showActionMessageCommand ?? throw new System.ArgumentNullException(nameof(showActionMessageCommand));
			_mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery ?? throw new System.ArgumentNullException(nameof(getConnectedDrivesWELNOVELQuery));
			_mCollaborationSettingsViewModelFactory = collaborationSettingsViewModelFactory;
		}

		/// <summary>
		/// parameters itself must not be null; its Drive is already non-null because the parameters
		/// constructor checks it.
		/// </summary>
		public ConfigureDriveViewModel Create(ConfigureDriveViewModelCreationParameters parameters)
		{
			var viewModel = new ConfigureDriveViewModel(parameters.Drive, _mShowActionMessageCommand, _mGetConnectedDrivesWELNOVELQuery, _mCollaborationSettingsViewModelFactory.Create(new Configurations.CollaborationMode.Factories.CollaborationSettingsViewModelCreationParameters(parameters.Drive.DriveId)));
			return viewModel;
		}

		private readonly IShowActionMessageCommand _mShowActionMessageCommand;
		private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
		private readonly ICollaborationSettingsViewModelFactory _mCollaborationSettingsViewModelFactory;
	}
}
