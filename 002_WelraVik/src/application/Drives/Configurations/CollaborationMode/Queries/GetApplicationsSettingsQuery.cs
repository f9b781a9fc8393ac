/*
 * Builds the collaboration settings view data for one drive. It fetches every drive's
 * collaboration mode settings and picks the entry for the given drive ID. Each application
 * setting's process name is resolved to a display name, and if any lookup fails the merged errors
 * are returned. Available integrations and the preferred integration are mapped to view models; an
 * empty preferred integration becomes a not-set placeholder. All of this is packed into a
 * CollaborationSettingsDTO together with the admin, overwrite and not-set flags.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.Models;
using WelraVik.application.CollaborationMode.Queries;
using WelraVik.application.Drives.Configurations.CollaborationMode.DTOs;
using WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels;
using WelraVik.IPC.Models.CollaborationMode;

using FluentResults;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.Queries
{
	/// <summary>
	/// Query to get collaboration settings for a specific drive.
	/// </summary>
	public class GetApplicationsSettingsQuery : IGetApplicationsSettingsQuery
	{
		private readonly IGetCollaborationModeSettingsQuery _mGetCollaborationModeSettingsWELNOVELQuery;
		private readonly IGetApplicationNameQuery _mGetApplicationNameQuery;

		/// <summary>
		/// Initializes a new instance of the <see cref="GetApplicationsSettingsQuery"/> class.
		/// </summary>
		/// <param name="getCollaborationModeSettingsWELNOVELQuery">Query to get collaboration mode setting.</param>
		/// <param name="getApplicationNameQuery">Query to get application display name by process name.</param>
		public GetApplicationsSettingsQuery(IGetCollaborationModeSettingsQuery getCollaborationModeSettingsWELNOVELQuery
			, IGetApplicationNameQuery getApplicationNameQuery)
		{
			_mGetCollaborationModeSettingsWELNOVELQuery = getCollaborationModeSettingsWELNOVELQuery ?? throw new ArgumentNullException( nameof( getCollaborationModeSettingsWELNOVELQuery ));
			_mGetApplicationNameQuery = getApplicationNameQuery ?? throw new ArgumentNullException(nameof(getApplicationNameQuery));
		}

		/// <inheritdoc/>
		public async Task<Result<CollaborationSettingsDTO>> Get( string driveId )
		{
			// Settings for all drives come back in one call; a failure is passed through with its
			// errors.
			var query = await this._mGetCollaborationModeSettingsWELNOVELQuery.Get().ConfigureAwait(false);
			if (query.IsFailed)
			{
				return query.ToResult<CollaborationSettingsDTO>();
			}

			// A missing drive ID returns a failure that names the ID, instead of letting the
			// indexer below throw.
			if( !query.Value.DrivesSettings.ContainsKey(driveId))
			{
				return Result.Fail("No collaboration settings found for driveId: " + driveId);
			}

			var driveSettings = query.Value.DrivesSettings[driveId];

			// ToList runs every lookup once, so the same results are merged and then read without
			// repeating the lookups.
			var settings = driveSettings.Settings.Select(setting =>
			{
				var name = new ProcessName(setting.ProcessName);
				var appNameResult = this._mGetApplicationNameQuery.Get(name);
				if (appNameResult.IsFailed)
				{
					return appNameResult.ToResult<CollaborationApplicationSettingViewModel>();
				}
				return Result.Ok<CollaborationApplicationSettingViewModel>(new CollaborationApplicationSettingViewModel(setting.ProcessName , appNameResult.Value, setting.PolicyId));
			}).ToList();

			// Merge gathers the errors of every failed lookup, not just the first.
			var failedSettings = Result.Merge(settings.ToArray());
			if (failedSettings.IsFailed)
			{
				return failedSettings.ToResult<CollaborationSettingsDTO>();
			}

			// This line is reached only when every result succeeded, so reading Value does not hit
			// a failed result.
			var applicationSettingViewModels = settings.Select(result => result.Value).ToList();

			var integrationViewModels = driveSettings.AvailableIntegrations.Select(integration => new IntegrationInConfigurationViewModel( integration.AppId, integration.AppName, integration.EditorName ) ).ToList();

			// The cast gives both branches of the conditional a common base type.
			var preferredIntegration = driveSettings.PreferredIntegration.isEmpty()
				? (IntegrationInConfigurationViewModelBase) new NotSetIntegrationInConfigurationViewModel()
				: new IntegrationInConfigurationViewModel(driveSettings.PreferredIntegration.AppId,
					driveSettings.PreferredIntegration.AppName,
					driveSettings.PreferredIntegration.EditorName);


			// The user can overwrite unless the policy is exactly No; every other value counts as
			// allowed.
			return Result.Ok(new CollaborationSettingsDTO(applicationSettingViewModels, integrationViewModels, preferredIntegration, driveSettings.IsIntegrationSetByAdmin, driveSettings.UserCanOverwrite != UserCanOverwriteCollaborationPolicy.No, driveSettings.IsPreferredNotSet));
		}
	}
}
