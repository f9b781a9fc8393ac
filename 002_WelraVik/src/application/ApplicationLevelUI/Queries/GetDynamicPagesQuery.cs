/*
 * Caches the home page view models for each username and domain pair and rebuilds them on demand.
 * Get stores a lazily started task per key, so concurrent callers for the same key share one fetch
 * of the structure from the provider and one conversion through the adapter. Two change events
 * remove the matching entry and raise DataChanged. The structure-file event already names the
 * user; the cloud-config event carries a user id, which is first resolved to a username. A failed
 * fetch returns null and removes its entry, so the next Get tries again.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using WelraVik.application.ApplicationLevelUI.ViewModels;
using WelraVik.application.ApplicationLevelUI.ViewModels.Pages;
using WelraVik.application.Common.Queries;
using WelraVik.application.CysavikActions.Adapters;
using WelraVik.application.CysavikActions.Factories;
using WelraVik.application.CysavikActions.Services;
using WelraVik.Utils;

using FluentResults;

using Stateless.Graph;

namespace WelraVik.application.ApplicationLevelUI.Queries
{
    public class GetDynamicPagesQuery : IGetDynamicPagesQuery
    {
        /// <summary>
        /// Raised after the cache entry has been removed, so a listener that calls Get again
        /// receives freshly built pages.
        /// </summary>
        public event System.EventHandler<FLUIStructureChangedEventArgs> DataChanged;

        private ApplicationLevelUIPagesAdapter _mAdapter;
        private IFLUIStructureProvider _mFLUIStructureProvider;
        private IGetFullCloudConfigQuery _mGetFullCloudConfigQuery;
        private IGetUsernameQuery _mGetUsernameQuery;

        public GetDynamicPagesQuery(ApplicationLevelUIPagesAdapter adapter, IFLUIStructureProvider FLUIStructureProvider, IGetFullCloudConfigQuery getFullCloudConfigQuery, IGetUsernameQuery getUsernameQuery)
        {
            _mAdapter = adapter;
            _mFLUIStructureProvider = FLUIStructureProvider;
            _mGetFullCloudConfigQuery = getFullCloudConfigQuery;
            _mGetUsernameQuery = getUsernameQuery;

            _mFLUIStructureProvider.FileChanged += Invalidate;
            _mGetFullCloudConfigQuery.DataChanged += Invalidate;
        }

        // shared by query and event
        readonly ConcurrentDictionary<System.Tuple<string, string>, System.Lazy<Task<List<IApplicationLevelUIPageViewModel>>>> _mStructureDict =
             new ConcurrentDictionary<System.Tuple<string, string>, System.Lazy<Task<List<IApplicationLevelUIPageViewModel>>>>();

        /// <summary>
        /// Removing a key that is not cached is a no-op, but DataChanged is still raised.
        /// </summary>
        private void Invalidate(object sender, FLUIStructureChangedEventArgs e)
        {
            var pair = System.Tuple.Create(e.Username, e.Domain);
            _mStructureDict.TryRemove(pair, out _);

            DataChanged?.Invoke(this, e);
        }

        /// <summary>
        /// If the username cannot be resolved, nothing is removed and no event is raised, so the
        /// cached pages stay until another invalidation.
        /// </summary>
        private async void Invalidate(object sender, FullCloudConfigChangedEventArgs e)
        {
            var  result = await _mGetUsernameQuery.GetUsername(e.UserID, e.Domain);
            if (result.IsSuccess)
            {
                var pair = System.Tuple.Create(result.Value, e.Domain);
                _mStructureDict.TryRemove(pair, out _);
                DataChanged?.Invoke(this, new FLUIStructureChangedEventArgs { Username = result.Value, Domain = e.Domain });
            }
        }

        /// <summary>
        /// userID is used only in the adapter's context arguments; the structure itself is looked
        /// up by username and domain.
        /// </summary>
        private async Task<List<IApplicationLevelUIPageViewModel>> GetStructAndParse(long userID, ProfileViewModel profileViewModel)
        {
            var resStruct = await _mFLUIStructureProvider.Get(profileViewModel.Username , profileViewModel.ActualCysavikDomain);
            if (resStruct.IsFailed)
            {
                LogHelper.GetLogger(nameof(GetDynamicPagesQuery)).Error($"Failed to get FLUI structure. Error: {string.Join(", ", resStruct.Errors.Select(o => o.Message).ToList())}");
                // A null list is returned on failure, and the entry is dropped from the cache so
                // the next Get builds it again.
                _mStructureDict.TryRemove(System.Tuple.Create(profileViewModel.Username, profileViewModel.ActualCysavikDomain), out _);
                return null;
            }
            return await _mAdapter.ToApplicationLevelUIPageViewModels((resStruct.Value), new ALUIPagesContextObjectCreateArguments
            {
                UserID = userID,
                Domain = profileViewModel.ActualCysavikDomain
            }, profileViewModel);
        }

        public async Task<List<IApplicationLevelUIPageViewModel>> Get(long userID, ProfileViewModel profileViewModel)
        {
            var key = System.Tuple.Create(profileViewModel.Username, profileViewModel.ActualCysavikDomain);

            // userID is not part of the key, so the first caller's userID and profile are captured
            // in the cached task. For example, two calls with the same username and domain but
            // different user ids both get the first call's result until the entry is invalidated.
            return await _mStructureDict.GetOrAdd(key, (_ => new System.Lazy<Task<List<IApplicationLevelUIPageViewModel>>>(() => GetStructAndParse(userID, profileViewModel)))).Value;
        }
    }
}
