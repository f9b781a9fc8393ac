/*
 * Builds the per-application view models for the preferences page from the stored collaboration
 * settings. The settings query runs first, and then each entry's process name is resolved to a
 * display name. The process name becomes the view model's ApplicationId, which Save later writes
 * back as ProcessName. A failure at any step fails the whole call, so no partial list is returned.
 */
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.Queries;
using WelraVik.application.Preferences.CollaborationMode.ViewModels;
using FluentResults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WelraVik.application.Preferences.CollaborationMode.Queries
{
    public class GetApplicationsSettingsQuery : IGetApplicationsSettingsQuery
    {
        #region Private Fields
        private readonly IGetCollaborationModeSettingsQuery _mGetCollaborationModeSettingsWELNOVELQuery;
        private readonly IGetApplicationNameQuery _mGetApplicationNameQuery;
        #endregion

        #region Constructor
        public GetApplicationsSettingsQuery(IGetCollaborationModeSettingsQuery getCollaborationModeSettingsWELNOVELQuery, IGetApplicationNameQuery getApplicationNameQuery)
        {
            _mGetCollaborationModeSettingsWELNOVELQuery = getCollaborationModeSettingsWELNOVELQuery ?? throw new ArgumentNullException(nameof(getCollaborationModeSettingsWELNOVELQuery));
            _mGetApplicationNameQuery = getApplicationNameQuery ?? throw new ArgumentNullException(nameof(getApplicationNameQuery));
        }
        #endregion

        #region IGetApplicationsSettingsQuery Members
        public async Task<Result<IReadOnlyCollection<CollaborationApplicationSettingViewModel>>> Get()
        {
            var getCollaborationSettingsResult = await _mGetCollaborationModeSettingsWELNOVELQuery.Get();
            if (getCollaborationSettingsResult.IsFailed)
            {
                return getCollaborationSettingsResult.ToResult<IReadOnlyCollection<CollaborationApplicationSettingViewModel>>();
            }

            // ToList makes each name lookup run once, before the merge and the final projection
            // read the results. A failed lookup comes back as a failed Result, but an empty
            // process name or display name throws from the view model constructor instead.
            List<Result<CollaborationApplicationSettingViewModel>> viewModelResults = getCollaborationSettingsResult.Value.Settings.Select(setting =>
            {
                var applicaitonProcessName = new ProcessName(setting.ProcessName);
                var getApplicationNameResult = _mGetApplicationNameQuery.Get(applicaitonProcessName);

                if(getApplicationNameResult.IsFailed)
                {
                    return getApplicationNameResult.ToResult<CollaborationApplicationSettingViewModel>();
                }

                return Result.Ok<CollaborationApplicationSettingViewModel>(
                    new CollaborationApplicationSettingViewModel(setting.ProcessName, getApplicationNameResult.Value, setting.PolicyId));
            }).ToList();

            // Merge combines every item result. For example, with three settings and one failed
            // lookup, the call fails with that error and returns no view models. With no settings
            // the array is empty, the merge succeeds, and the result is an empty list.
            Result rsult = Result.Merge(viewModelResults.ToArray());

            if(rsult.IsFailed)
            {
                return (Result<IReadOnlyCollection<CollaborationApplicationSettingViewModel>>)rsult;
            }

            return Result.Ok<IReadOnlyCollection<CollaborationApplicationSettingViewModel>>(viewModelResults
                .Select(result => result.Value)
                .ToList());
        }
        #endregion
    }
}
