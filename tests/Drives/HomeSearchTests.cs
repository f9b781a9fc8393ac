/*
 * Tests SearchDriveItemVm's search and paging against Core scripted over the pipe. Each step
 * queues Core's answer first, then makes the view-model call, then awaits the queued task to get
 * the request Core received. The first test checks the request parameters and the page token that
 * carries over. The second checks the failure, empty-result and cleared states. Being in the
 * CoreEvents collection keeps xUnit from running these tests in parallel with other tests in that
 * collection.
 */
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Tests.Ipc;
using WelraVik.application.Home.Enums;
using WelraVik.application.Home.ViewModels;
using WelraVik.IPC.Models;
using Xunit;

namespace Tests.Drives
{
    /// <summary>
    /// The home tab's search of a drive's cloud files, page by page, through Core. The result rows
    /// hold WPF images, which Mono cannot load, so only the requests and the states are checked.
    /// </summary>
    [Collection(CoreEvents.Name)]
    public class HomeSearchTests
    {
        /// <summary>
        /// A connected drive mounted at /Shared.
        /// </summary>
        private static Drive Work() => new Drive { DriveId = "d1", Label = "Work", Letter = "X:", MountPoint = "/Shared", ConnectionState = DriveConnectionState.Connected };

        [Fact]
        public async Task ASearchSendsItsFiltersAndTheNextPageContinuesWithCoresToken()
        {
            // Choosing another location should make the search send FolderPath as folderPath.
            var drive = new SearchDriveItemVm(Work(), null) { IsPickAnotherLocation = true, FolderPath = "/Shared/Team" };

            // The first page's answer carries a next-page token.
            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"items\":[{\"name\":\"Plans\",\"path\":\"/Shared/Team/Plans\",\"searchType\":1}],\"nextPageToken\":\"p2\"}}");
            await drive.Search("plan", SearchTypeListEnum.Spreadsheet, SearchUpdatedBy.Me, SearchUpdated.Last3Months);
            var search = (JObject)JObject.Parse(await core)["params"];
            core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"items\":[{\"name\":\"Plan B\",\"path\":\"/Shared/Team/Plan B\",\"searchType\":1}]}}");
            await drive.ContinueSearch();
            var nextPage = (JObject)JObject.Parse(await core)["params"];

            // JSON integers parse as long, so they are cast to int before being compared with the
            // expected array. pageToken is null on the first request.
            Assert.Equal(new object[] { "d1", "plan", 1, 3, "me", "months", 3, "/Shared/Team", null },
                new[] { "driveId", "query", "type", "category", "updatedBy", "updated", "months", "folderPath", "pageToken" }.Select(key => ((JValue)search[key]).Value is long n ? (int)n : ((JValue)search[key]).Value));
            // The next page sends the token from the previous answer. That answer has no token, so
            // HasMorePages is expected to be false afterwards.
            Assert.Equal("p2", (string)nextPage["pageToken"]);
            Assert.False(drive.HasMorePages);
            Assert.True(drive.IsSearched);
        }

        [Fact]
        public async Task AFailedSearchOrPageIsShownAndAnEmptyOneSaysNothingWasFound()
        {
            var drive = new SearchDriveItemVm(Work(), null);

            // A non-zero ReturnCode is expected to mark the search as failed and not searched.
            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":5,\"Data\":null}");
            await drive.Search("plan", SearchTypeListEnum.Any, SearchUpdatedBy.Anyone, SearchUpdated.AnyTime);
            await core;
            Assert.True(drive.ShowSearchFailed && !drive.IsSearched);

            // Empty items count as "no results" even when a next-page token is present.
            core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"items\":[],\"nextPageToken\":\"p2\"}}");
            await drive.Search("plan", SearchTypeListEnum.Any, SearchUpdatedBy.Anyone, SearchUpdated.AnyTime);
            await core;
            Assert.True(drive.ShowNoResultsFound && !drive.ShowSearchFailed);

            // A page request that fails sets its own flag, separate from ShowSearchFailed.
            core = CorePipeTests.Core.Answer("{\"ReturnCode\":1,\"Data\":null}");
            await drive.ContinueSearch();
            await core;
            Assert.True(drive.ShowNextPageFailed);

            // ClearSearch is expected to reset every result flag.
            drive.ClearSearch();
            Assert.False(drive.ShowNoResultsFound || drive.ShowNextPageFailed || drive.IsSearched);
        }
    }
}
