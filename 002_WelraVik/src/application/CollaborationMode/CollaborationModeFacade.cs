using Common;
using Common.Dialog;
using WelraVik.application.CollaborationMode.Commands;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.Factories;
using WelraVik.application.CollaborationMode.LimitationHandlers;
using WelraVik.application.CollaborationMode.Models;
using WelraVik.application.CollaborationMode.OfficeClosingHandlers;
using WelraVik.application.CollaborationMode.Queries;
using WelraVik.application.CollaborationMode.ViewModels;
using WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors;
using WelraVik.application.Drives.Configurations.CollaborationMode.Queries;
using WelraVik.Cache;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.Utils;
using FluentResults;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode
{
    /// <summary>
    /// Turns Core's co-editing events into their dialogs. A prompt waits the drive's dialog delay,
    /// then for the user's answer; with "always do this" ticked, the answer becomes the drive's
    /// policy for the application (co-edit: always, work alone: never).
    /// </summary>
    public class CollaborationModeFacade : ICollaborationModeFacade
    {
        private readonly Logger _mLogger = LogHelper.GetLogger(nameof(CollaborationModeFacade));
        private readonly IDialogService _mDialogService;
        private readonly IFactory<StartCollaborationDialogViewModel, StartCollaborationDialogViewModelCreateParameters> _mStartCollaborationDialogViewModelFactory;
        private readonly IFactory<JoinCollaborationDialogViewModel, JoinCollaborationDialogViewModelCreateParameters> _mJoinCollaborationDialogViewModelFactory;
        private readonly IFactory<CollaborationDialogViewModel, RejoinCollaborationDialogViewModelCreateParameters> _mRejoinCollaborationDialogViewModelFactory;
        private readonly IFactory<StartCollaborationWithoutDefaultAppDialogViewModel, StartCollaborationWithoutDefaultAppDialogViewModelCreateParameters> _mStartCollaborationWithoutDefaultAppDialogViewModelFactory;
        private readonly IFactory<JoinCollaborationWithoutDefaultAppDialogViewModel, JoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters> _mJoinCollaborationWithoutDefaultAppDialogViewModelFactory;
        private readonly IFactory<CollaborationWithoutDefaultAppDialogViewModel, RejoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters> _mRejoinCollaborationWithoutDefaultAppDialogViewModelFactory;
        private readonly IFactory<OpeningCollaborationDialogViewModel, OpeningCollaborationDialogViewModelCreateParameters> _mOpeningCollaborationDialogViewModelFactory;
        private readonly ILimitationHandlerProvider _mLimitationHandlerProvider;
        private readonly IOfficeClosingHandlerProvider _mOfficeClosingHandlerProvider;
        private readonly IGetLocalPathQuery _mGetLocalPathQuery;
        private readonly IGetApplicationNameQuery _mGetApplicationNameQuery;
        private readonly IGetCollaborationDialogDelayQuery _mGetCollaborationDialogDelayQuery;
        private readonly IGetApplicationsSettingsQuery _mGetApplicationsSettingsQuery;
        private readonly ISaveCollaborationSettingsCommand _mSaveCollaborationSettingsCommand;
        private readonly IFactory<CollaborationErrorDialogViewModelBase, ShowCollabErrorDialogParametersDTO> _mCollaborationErrorDialogViewModelFactory;
        private readonly IFactory<ShowCollabSetupRequiredDialogViewModel, ShowCollabSetupRequiredDialogViewModelCreateParameters> _mShowCollabSetupRequiredDialogViewModelFactory;

        /// <summary>
        /// The user's decisions by local file, each kept for its question's timeout.
        /// </summary>
        private readonly ICacheWithTimeout<bool> _mCollabUserDecisionCache;

        /// <summary>
        /// The open progress windows, one per document (drive and remote path).
        /// </summary>
        private readonly ConcurrentDictionary<(string, string), OpeningCollaborationDialogViewModel> _mOpeningDialogs =
            new ConcurrentDictionary<(string, string), OpeningCollaborationDialogViewModel>();

        public CollaborationModeFacade(IDialogService dialogService,
            IFactory<StartCollaborationDialogViewModel, StartCollaborationDialogViewModelCreateParameters> startCollaborationDialogViewModelFactory,
            IFactory<JoinCollaborationDialogViewModel, JoinCollaborationDialogViewModelCreateParameters> joinCollaborationDialogViewModelFactory,
            IFactory<CollaborationDialogViewModel, RejoinCollaborationDialogViewModelCreateParameters> rejoinCollaborationDialogViewModelFactory,
            IFactory<StartCollaborationWithoutDefaultAppDialogViewModel, StartCollaborationWithoutDefaultAppDialogViewModelCreateParameters> startCollaborationWithoutDefaultAppDialogViewModelFactory,
            IFactory<JoinCollaborationWithoutDefaultAppDialogViewModel, JoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters> joinCollaborationWithoutDefaultAppDialogViewModelFactory,
            IFactory<CollaborationWithoutDefaultAppDialogViewModel, RejoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters> rejoinCollaborationWithoutDefaultAppDialogViewModelFactory,
            IFactory<OpeningCollaborationDialogViewModel, OpeningCollaborationDialogViewModelCreateParameters> openingCollaborationDialogViewModelFactory,
            ILimitationHandlerProvider limitationHandlerProvider,
            IOfficeClosingHandlerProvider officeClosingHandlerProvider,
            IGetLocalPathQuery getLocalPathQuery,
            IGetApplicationNameQuery getApplicationNameQuery,
            IGetCollaborationDialogDelayQuery getCollaborationDialogDelayQuery,
            IGetApplicationsSettingsQuery getApplicationsSettingsQuery,
            ISaveCollaborationSettingsCommand saveCollaborationSettingsCommand,
            IFactory<CollaborationErrorDialogViewModelBase, ShowCollabErrorDialogParametersDTO> collaborationErrorDialogViewModelFactory,
            IFactory<ShowCollabSetupRequiredDialogViewModel, ShowCollabSetupRequiredDialogViewModelCreateParameters> showCollabSetupRequiredDialogViewModelFactory,
            ICacheWithTimeout<bool> collabUserDecisionCache)
        {
            _mDialogService = dialogService;
            _mStartCollaborationDialogViewModelFactory = startCollaborationDialogViewModelFactory;
            _mJoinCollaborationDialogViewModelFactory = joinCollaborationDialogViewModelFactory;
            _mRejoinCollaborationDialogViewModelFactory = rejoinCollaborationDialogViewModelFactory;
            _mStartCollaborationWithoutDefaultAppDialogViewModelFactory = startCollaborationWithoutDefaultAppDialogViewModelFactory;
            _mJoinCollaborationWithoutDefaultAppDialogViewModelFactory = joinCollaborationWithoutDefaultAppDialogViewModelFactory;
            _mRejoinCollaborationWithoutDefaultAppDialogViewModelFactory = rejoinCollaborationWithoutDefaultAppDialogViewModelFactory;
            _mOpeningCollaborationDialogViewModelFactory = openingCollaborationDialogViewModelFactory;
            _mLimitationHandlerProvider = limitationHandlerProvider;
            _mOfficeClosingHandlerProvider = officeClosingHandlerProvider;
            _mGetLocalPathQuery = getLocalPathQuery;
            _mGetApplicationNameQuery = getApplicationNameQuery;
            _mGetCollaborationDialogDelayQuery = getCollaborationDialogDelayQuery;
            _mGetApplicationsSettingsQuery = getApplicationsSettingsQuery;
            _mSaveCollaborationSettingsCommand = saveCollaborationSettingsCommand;
            _mCollaborationErrorDialogViewModelFactory = collaborationErrorDialogViewModelFactory;
            _mShowCollabSetupRequiredDialogViewModelFactory = showCollabSetupRequiredDialogViewModelFactory;
            _mCollabUserDecisionCache = collabUserDecisionCache;
        }

        public async Task<Result> StartCollaboration(StartCollaborationParametersDTO parameters)
        {
            var documentResult = await GetDocument(parameters.DriveId, parameters.RemoteFileName, parameters.ProcessName);
            if (documentResult.IsFailed)
            {
                return documentResult.ToResult();
            }

            var document = documentResult.Value;
            return await Prompt(parameters.DriveId, parameters.ProcessName, _mStartCollaborationDialogViewModelFactory.Create(
                new StartCollaborationDialogViewModelCreateParameters(document.Name, document.LocalPath, document.LocalApplicationName,
                    parameters.ApplicationName, parameters.IsDefault, parameters.ProcessName.Value, document.UserCanOverwritePolicy,
                    isCollabProviderFlow: false, showCollabProviderCallout: false)));
        }

        public async Task<Result> JoinCollaboration(JoinCollaborationParametersDTO parameters)
        {
            var documentResult = await GetDocument(parameters.DriveId, parameters.RemoteFileName, parameters.ProcessName);
            if (documentResult.IsFailed)
            {
                return documentResult.ToResult();
            }

            // The user's own session is rejoined; anyone else's is joined.
            var document = documentResult.Value;
            CollaborationDialogViewModel viewModel = parameters.IsSelfCollab
                ? _mRejoinCollaborationDialogViewModelFactory.Create(new RejoinCollaborationDialogViewModelCreateParameters(
                    document.Name, document.LocalPath, document.LocalApplicationName, parameters.ApplicationName, parameters.IsDefault,
                    parameters.ProcessName.Value, document.UserCanOverwritePolicy, isCollabProviderFlow: false, showCollabProviderCallout: false))
                : _mJoinCollaborationDialogViewModelFactory.Create(new JoinCollaborationDialogViewModelCreateParameters(
                    document.Name, document.LocalPath, document.LocalApplicationName, parameters.FullName, parameters.Email,
                    parameters.ApplicationName, parameters.IsDefault, parameters.ProcessName.Value, document.UserCanOverwritePolicy,
                    isCollabProviderFlow: false, showCollabProviderCallout: false));
            return await Prompt(parameters.DriveId, parameters.ProcessName, viewModel);
        }

        public async Task<Result> StartCollaborationWithoutDefaultApp(StartCollaborationWithoutDefaultAppParametersDTO parameters)
        {
            var documentResult = await GetDocument(parameters.DriveId, parameters.RemoteFileName, parameters.ProcessName);
            if (documentResult.IsFailed)
            {
                return documentResult.ToResult();
            }

            var document = documentResult.Value;
            return await Prompt(parameters.DriveId, parameters.ProcessName, _mStartCollaborationWithoutDefaultAppDialogViewModelFactory.Create(
                new StartCollaborationWithoutDefaultAppDialogViewModelCreateParameters(document.Name, document.LocalPath,
                    document.LocalApplicationName, parameters.ProcessName.Value, parameters.Integrations, document.UserCanOverwritePolicy)));
        }

        public async Task<Result> JoinCollaborationWithoutDefaultApp(JoinCollaborationWithoutDefaultAppParametersDTO parameters)
        {
            var documentResult = await GetDocument(parameters.DriveId, parameters.RemoteFileName, parameters.ProcessName);
            if (documentResult.IsFailed)
            {
                return documentResult.ToResult();
            }

            var document = documentResult.Value;
            CollaborationWithoutDefaultAppDialogViewModel viewModel = parameters.IsSelfCollab
                ? _mRejoinCollaborationWithoutDefaultAppDialogViewModelFactory.Create(new RejoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters(
                    document.Name, document.LocalPath, document.LocalApplicationName, parameters.ProcessName.Value, parameters.Integrations,
                    document.UserCanOverwritePolicy))
                : _mJoinCollaborationWithoutDefaultAppDialogViewModelFactory.Create(new JoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters(
                    document.Name, document.LocalPath, document.LocalApplicationName, parameters.FullName, parameters.Email,
                    parameters.ProcessName.Value, parameters.Integrations, document.UserCanOverwritePolicy));
            return await Prompt(parameters.DriveId, parameters.ProcessName, viewModel);
        }

        /// <summary>
        /// Does not wait for the window: later statuses of the same document arrive while it is open.
        /// </summary>
        public Task<Result> ShowJoiningProgressWindow(CollaborationProgressParametersDTO parameters)
        {
            var document = (parameters.DriveId, parameters.RemoteFileName);
            if (!_mOpeningDialogs.TryGetValue(document, out var viewModel))
            {
                var applicationNameResult = _mGetApplicationNameQuery.Get(parameters.ProcessName);
                if (applicationNameResult.IsFailed)
                {
                    return Task.FromResult(applicationNameResult.ToResult());
                }

                viewModel = _mOpeningCollaborationDialogViewModelFactory.Create(new OpeningCollaborationDialogViewModelCreateParameters(applicationNameResult.Value));
                _mOpeningDialogs[document] = viewModel;
                ShowDialog(viewModel).ContinueWith(closing =>
                {
                    _mOpeningDialogs.TryRemove(document, out _);
                    if (closing.IsFaulted)
                    {
                        _mLogger.Error(closing.Exception);
                    }
                }, TaskContinuationOptions.ExecuteSynchronously);
            }

            viewModel.OpeningCollaborationViewModel.SetStatus(parameters.Status);
            return Task.FromResult(Result.Ok());
        }

        public async Task<Result> LimitOccoured(LimitCollaborationParametersDTO parameters)
        {
            var handlerResult = _mLimitationHandlerProvider.GetLimitationHandler(new LimitationHandlerProviderParametersDTO(
                parameters.LimitationType, parameters.IsSessionActive, parameters.IsFromContextMenu, parameters.IsSelfCollab));
            if (handlerResult.IsFailed)
            {
                return handlerResult.ToResult();
            }

            return await handlerResult.Value.Handle(parameters);
        }

        public async Task<Result> CloseCollaborationDocument(CloseCollaborationDocumentParametersDTO parameters)
        {
            var handlerResult = _mOfficeClosingHandlerProvider.GetOfficeClosingHandler(parameters);
            if (handlerResult.IsFailed)
            {
                return handlerResult.ToResult();
            }

            return await handlerResult.Value.Handle(parameters);
        }

        /// <summary>
        /// A dialog the user chose not to see again (its SettingName) is not shown. The file-in-upload
        /// dialog closes itself with true once the file is uploaded.
        /// </summary>
        public async Task<Result<bool?>> ShowCollabErrorDialog(ShowCollabErrorDialogParametersDTO parameters)
        {
            var viewModel = _mCollaborationErrorDialogViewModelFactory.Create(parameters);
            if (viewModel == null || SettingsHelper.GetValue(viewModel.SettingName, true) is false)
            {
                return Result.Ok<bool?>(null);
            }

            // The file-in-upload dialog has a view of its own, which initialises its view model when loaded.
            bool? answer = viewModel is FileInUploadCollaborationErrorDialogViewModel fileInUpload
                ? await ShowDialog(fileInUpload)
                : await ShowDialog(viewModel);

            if (viewModel.IsSaveSettingVisibile && viewModel.ShouldSaveSetting)
            {
                SettingsHelper.SetValue(viewModel.SettingName, false);
            }

            return Result.Ok(answer);
        }

        public async Task<Result> ShowCollabSetupRequired(ShowCollabSetupRequiredParametersDTO parameters)
        {
            await ShowDialog(_mShowCollabSetupRequiredDialogViewModelFactory.Create(new ShowCollabSetupRequiredDialogViewModelCreateParameters(
                WelnovelPath.GetFileName(parameters.LocalFileNameWithPath), WelnovelPath.RemoveFileName(parameters.LocalFileNameWithPath))));
            return Result.Ok();
        }

        public Task<Result<bool?>> GetStartCollabUserDecision(GetStartCollabUserDecisionParametersDTO parameters)
        {
            return Decide(parameters, document => _mStartCollaborationDialogViewModelFactory.Create(new StartCollaborationDialogViewModelCreateParameters(
                document.Name, document.LocalPath, document.LocalApplicationName, parameters.ApplicationName, true, parameters.ProcessName.Value,
                document.UserCanOverwritePolicy, isCollabProviderFlow: true, showCollabProviderCallout: parameters.IsOfficeStorageAdded)));
        }

        public Task<Result<bool?>> GetJoinCollabUserDecision(GetJoinCollabUserDecisionParametersDTO parameters)
        {
            return Decide(parameters, document => parameters.IsSelfCollab
                ? _mRejoinCollaborationDialogViewModelFactory.Create(new RejoinCollaborationDialogViewModelCreateParameters(
                    document.Name, document.LocalPath, document.LocalApplicationName, parameters.ApplicationName, true, parameters.ProcessName.Value,
                    document.UserCanOverwritePolicy, isCollabProviderFlow: true, showCollabProviderCallout: parameters.IsOfficeStorageAdded))
                : _mJoinCollaborationDialogViewModelFactory.Create(new JoinCollaborationDialogViewModelCreateParameters(
                    document.Name, document.LocalPath, document.LocalApplicationName, parameters.FullName, parameters.Email,
                    parameters.ApplicationName, true, parameters.ProcessName.Value, document.UserCanOverwritePolicy,
                    isCollabProviderFlow: true, showCollabProviderCallout: parameters.IsOfficeStorageAdded)));
        }

        /// <summary>
        /// Shows the dialog registered for the static type of the view model and completes with its
        /// answer once it has closed; with a timeout, the dialog is closed then and TimeoutException
        /// is thrown.
        /// </summary>
        protected virtual Task<bool?> ShowDialog<TViewModel>(TViewModel viewModel, TimeSpan? timeout = null) where TViewModel : IDialogRequestClose
        {
            return timeout.HasValue
                ? _mDialogService.ShowNoBlockingDialogWithTimeout(viewModel, timeout.Value)
                : _mDialogService.ShowNoBlockingDialog(viewModel);
        }

        private async Task<Result<(string Name, string LocalPath, string LocalApplicationName, bool UserCanOverwritePolicy)>> GetDocument(
            string driveId, string remoteFileName, ProcessName processName)
        {
            var localPathResult = await _mGetLocalPathQuery.Get(driveId, remoteFileName);
            var applicationNameResult = _mGetApplicationNameQuery.Get(processName);
            var settingsResult = await _mGetApplicationsSettingsQuery.Get(driveId);
            var result = Result.Merge(localPathResult.ToResult(), applicationNameResult.ToResult(), settingsResult.ToResult());
            if (result.IsFailed)
            {
                return result;
            }

            return Result.Ok((WelnovelPath.GetFileName(remoteFileName), localPathResult.Value, applicationNameResult.Value, settingsResult.Value.UserCanOverwrite));
        }

        /// <summary>
        /// Core waits for the answer: the prompt shows at once and closes at the question's timeout
        /// (no decision). A decision is kept for that long, so the same question about the same
        /// file is answered without asking again; a ticked "always" also becomes the drive's policy.
        /// </summary>
        private async Task<Result<bool?>> Decide(GetCollabUserDecisionParametersDTO parameters,
            Func<(string Name, string LocalPath, string LocalApplicationName, bool UserCanOverwritePolicy), CollaborationDialogViewModel> createViewModel)
        {
            var decision = _mCollabUserDecisionCache.GetData(parameters.LocalFileNameWithPath);
            if (decision.HasValue)
            {
                return Result.Ok(decision);
            }

            var applicationNameResult = _mGetApplicationNameQuery.Get(parameters.ProcessName);
            var settingsResult = await _mGetApplicationsSettingsQuery.Get(parameters.DriveId);
            var result = Result.Merge(applicationNameResult.ToResult(), settingsResult.ToResult());
            if (result.IsFailed)
            {
                return result;
            }

            var viewModel = createViewModel((WelnovelPath.GetFileName(parameters.LocalFileNameWithPath), WelnovelPath.RemoveFileName(parameters.LocalFileNameWithPath),
                applicationNameResult.Value, settingsResult.Value.UserCanOverwrite));
            try
            {
                decision = await ShowDialog(viewModel, parameters.Timeout);
            }
            catch (TimeoutException)
            {
                _mLogger.Info("No co-editing decision within " + parameters.Timeout + " for " + parameters.LocalFileNameWithPath);
                return Result.Ok<bool?>(null);
            }

            if (decision.HasValue)
            {
                _mCollabUserDecisionCache.SetData(parameters.LocalFileNameWithPath, decision.Value, parameters.Timeout);
                if (viewModel.ShouldSaveSetting)
                {
                    var saved = await SavePolicy(parameters.DriveId, parameters.ProcessName, decision.Value, null);
                    if (saved.IsFailed)
                    {
                        _mLogger.Error("Could not save the co-editing policy: " + string.Join("; ", saved.Errors));
                    }
                }
            }

            return Result.Ok(decision);
        }

        private async Task<Result> Prompt(string driveId, ProcessName processName, CollaborationDialogViewModel viewModel)
        {
            var answer = await ShowAfterDelay(driveId, viewModel);
            if (answer.IsFailed || !viewModel.ShouldSaveSetting || answer.Value == null)
            {
                return answer.ToResult();
            }

            return await SavePolicy(driveId, processName, answer.Value.Value, null);
        }

        private async Task<Result> Prompt(string driveId, ProcessName processName, CollaborationWithoutDefaultAppDialogViewModel viewModel)
        {
            var answer = await ShowAfterDelay(driveId, viewModel);
            if (answer.IsFailed || !viewModel.ShouldSaveSetting || answer.Value == null)
            {
                return answer.ToResult();
            }

            return await SavePolicy(driveId, processName, answer.Value.Value, answer.Value.Value ? viewModel.SelectedIntegration : null);
        }

        private async Task<Result<bool?>> ShowAfterDelay<TViewModel>(string driveId, TViewModel viewModel) where TViewModel : IDialogRequestClose
        {
            var delayResult = await _mGetCollaborationDialogDelayQuery.Get(driveId);
            if (delayResult.IsFailed)
            {
                return delayResult.ToResult<bool?>();
            }

            await Task.Delay(delayResult.Value);
            return Result.Ok(await ShowDialog(viewModel));
        }

        /// <summary>
        /// Only this application's policy changes; the integration co-edited in becomes the drive's
        /// preferred one, which "always co-edit" needs.
        /// </summary>
        private Task<Result> SavePolicy(string driveId, ProcessName processName, bool coEdit, IntegrationViewModelBase integration)
        {
            var settings = new CollaborationDriveSettings
            {
                Settings = new List<CollaborationModeApplicationSettings>
                {
                    new CollaborationModeApplicationSettings
                    {
                        ProcessName = processName.Value,
                        PolicyId = coEdit ? CollaborationPolicy.AlwaysCoEdit : CollaborationPolicy.NeverCoEdit,
                    },
                },
            };
            if (integration != null)
            {
                settings.PreferredIntegration = new CollabIntegrationData
                {
                    AppId = integration.ApplicationId,
                    AppName = integration.ApplicationName,
                    EditorName = integration.EditorName,
                };
            }

            return _mSaveCollaborationSettingsCommand.Execute(driveId, settings);
        }
    }
}
