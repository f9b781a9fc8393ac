/*
 * Builds search-result view models. A parameter object bundles one IPC search result with its
 * drive, search hash and search text. The factory picks a file or a folder view model from the
 * result's SearchType. Each created view model gets its own new process-start and
 * select-in-explorer helpers, plus the matching share-link command that the factory holds.
 */
using System;
using Common;
using WelraVik.application.Home.Commands;
using WelraVik.application.Home.ViewModels.SearchResults;
using WelraVik.application.Utils;
using WelraVik.ShellUtils;
using WelraVik.SystemDiagnosticsUtils;

namespace WelraVik.application.Home.Factories
{
    public class SearchResultItemViewModelCreateParameters
    {
        public SearchResultItemViewModelCreateParameters(IPC.SearchResultItem searchResultItem, IPC.Models.Drive drive, string searchHash, string searchText)
        {
            SearchResultItem = searchResultItem;
            Drive = drive;
            SearchHash = searchHash;
            SearchText = searchText;
        }

        public IPC.SearchResultItem SearchResultItem { get; }
        public IPC.Models.Drive Drive { get; }
        public string SearchHash { get; }
        public string SearchText { get; }
    }

    public class SearchResultItemViewModelFactory : IFactory<SearchResultItemVM, SearchResultItemViewModelCreateParameters>
    {
        private readonly IShareLinkCommand _mFolderShareLinkCommand;
        private readonly IShareLinkCommand _mFileShareLinkCommand;

        /// <summary>
        /// Argument order matters: the first command goes only to folder results and the second
        /// only to file results, so swapping them crosses the two.
        /// </summary>
        public SearchResultItemViewModelFactory(IShareLinkCommand folderShareLinkCommand, IShareLinkCommand fileShareLinkCommand)
        {
            _mFolderShareLinkCommand = folderShareLinkCommand;
            _mFileShareLinkCommand = fileShareLinkCommand;
        }

        public SearchResultItemVM Create(SearchResultItemViewModelCreateParameters parameters)
        {
            // Only the SearchType is read here; every other parameter value is passed unchanged to
            // the chosen view model.
            switch (parameters.SearchResultItem.SearchType)
            {
                case IPC.SearchResultType.File:
                    return new FileSearchResultItemViewModel(new StartProcessSystemDiagnostics(), new SelectInFileExplorerShell(), parameters.SearchResultItem, parameters.Drive, parameters.SearchHash, parameters.SearchText, _mFileShareLinkCommand);
                case IPC.SearchResultType.Folder:
                    return new FolderSearchResultItemViewModel(new StartProcessSystemDiagnostics(), new SelectInFileExplorerShell(), parameters.SearchResultItem, parameters.Drive, parameters.SearchHash, parameters.SearchText, _mFolderShareLinkCommand);
                default:
                    // Any SearchType other than File or Folder throws ArgumentException instead of
                    // returning null.
                    throw new ArgumentException("Failed to create SearchResultItemVM. Unknown SearchType.");

            }
        }
    }
}
