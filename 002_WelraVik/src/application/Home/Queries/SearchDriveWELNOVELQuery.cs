using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using WelraVik.application.Home.Enums;
using WelraVik.application.Home.Extensions;
using WelraVik.IPC;
using WelraVik.Utils;

namespace WelraVik.application.Home.Queries
{
    /// <summary>
    /// What one search asks Core for; PageToken is null for the first page.
    /// </summary>
    public class SearchDriveParameters
    {
        public string DriveId { get; set; }
        public string Query { get; set; }
        public SearchTypeListEnum Type { get; set; }
        public SearchUpdatedBy UpdatedBy { get; set; }
        public SearchUpdated Updated { get; set; }

        /// <summary>
        /// A cloud folder ("/Shared/Team") to search in; null searches the whole drive.
        /// </summary>
        public string FolderPath { get; set; }

        public string PageToken { get; set; }
    }

    /// <summary>
    /// One page of results; NextPageToken is null on the last page.
    /// </summary>
    public class SearchDrivePage
    {
        [JsonProperty(PropertyName = "items")]
        public List<SearchResultItem> Items { get; set; } = new List<SearchResultItem>();

        [JsonProperty(PropertyName = "nextPageToken")]
        public string NextPageToken { get; set; }
    }

    /// <summary>
    /// Searches a drive's cloud files by name through Core. The type filter is sent as Core's
    /// item kind (all, files, folders) and file category (any, PDF, document, spreadsheet,
    /// presentation); the date filter as a span ("day", "week", "months" with their number,
    /// "any"); the author filter as "me" or "anyone".
    /// </summary>
    public class SearchDriveWELNOVELQuery
    {
        private const string CommandName = "searchDrive";

        private readonly Logger _mLogger = LogHelper.GetLogger(nameof(SearchDriveWELNOVELQuery));

        public virtual async Task<Result<SearchDrivePage>> Get(SearchDriveParameters parameters)
        {
            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("WELNOVELCommand is exiting.");
            }

            try
            {
                var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName, BuildParameters(parameters)));
                if (!response.IsSuccess())
                {
                    return Result.Fail($"Search failed on drive {parameters.DriveId}. {response}");
                }

                var reply = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<SearchDrivePage>>(response.ToString());
                if (reply == null || reply.ReturnCode != 0 || reply.Data == null)
                {
                    return Result.Fail($"Search failed on drive {parameters.DriveId}: code {reply?.ReturnCode}.");
                }

                return Result.Ok(reply.Data);
            }
            catch (Exception e)
            {
                _mLogger.Error(e);
                return Result.Fail(e.Message);
            }
        }

        internal static JObject BuildParameters(SearchDriveParameters parameters)
        {
            var (type, category) = ToTypeAndCategory(parameters.Type);
            return new JObject(
                new JProperty("driveId", parameters.DriveId),
                new JProperty("query", parameters.Query),
                new JProperty("type", (int)type),
                new JProperty("category", (int)category),
                new JProperty("updatedBy", parameters.UpdatedBy == SearchUpdatedBy.Me ? "me" : "anyone"),
                new JProperty("updated", parameters.Updated.SearchUpdatedEnumToString()),
                new JProperty("months", Months(parameters.Updated)),
                new JProperty("folderPath", parameters.FolderPath),
                new JProperty("pageToken", parameters.PageToken));
        }

        private static (SearchType, SearchCategory) ToTypeAndCategory(SearchTypeListEnum type)
        {
            switch (type)
            {
                case SearchTypeListEnum.Files:
                    return (SearchType.File, SearchCategory.Any);
                case SearchTypeListEnum.Folders:
                    return (SearchType.Folder, SearchCategory.Any);
                case SearchTypeListEnum.Pdf:
                    return (SearchType.File, SearchCategory.Pdf);
                case SearchTypeListEnum.Document:
                    return (SearchType.File, SearchCategory.Document);
                case SearchTypeListEnum.Spreadsheet:
                    return (SearchType.File, SearchCategory.Spreadsheet);
                case SearchTypeListEnum.Presentation:
                    return (SearchType.File, SearchCategory.Presentation);
                default:
                    return (SearchType.All, SearchCategory.Any);
            }
        }

        /// <summary>
        /// The number of months of a "months" span; 0 for the others.
        /// </summary>
        private static int Months(SearchUpdated updated)
        {
            switch (updated)
            {
                case SearchUpdated.LastMonth:
                    return 1;
                case SearchUpdated.Last3Months:
                    return 3;
                case SearchUpdated.Last6Months:
                    return 6;
                case SearchUpdated.Last12Months:
                    return 12;
                default:
                    return 0;
            }
        }
    }
}
