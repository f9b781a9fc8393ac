/*
 * Base for widget boxes that list folders with their sizes. The constructor sorts the given
 * folders by size, keeps the largest ones, and folds the rest into a single summary entry. The
 * action and cancel commands raise CloseRequested with true and false.
 */
using Common;
using WelraVik.Properties;
using WelraVik.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace WelraVik.application.WidgetMessageBox.ViewModels
{
    /// <summary>
    /// A folder's display name and size. Size is a long, so the summary row can hold totals beyond
    /// the int range.
    /// </summary>
    public class WidgetFolderNameSize
    {
        public string Name { get; protected set; }

        public long Size { get; protected set; }

        public WidgetFolderNameSize(string name, long size)
        {
            Name = name;
            Size = size;
        }
    }

    public abstract class WidgetMessageBoxWithFolderListViewModelBase : IWidgetMessageRequestClose<bool>
    {
        public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;
        public abstract string Title { get; }

        public abstract string Message { get; }

        public string CancelText => Resources.Cancel_Text;

        public abstract string ActionText { get; }

        public List<WidgetFolderNameSize> Folders { get; protected set; }

        public ICommand CancelCommand { get; protected set; }

        public ICommand ActionCommand { get; protected set; }

        public WidgetMessageBoxWithFolderListViewModelBase(List<WidgetFolderNameSize> folders, int maxDisplayedFolders)
        {
            // Folders is built once here; changing the input list afterwards does not update it.
            Folders = GetFirstNFoldersAndSumTheRest(folders, maxDisplayedFolders);

            ActionCommand = new RelayCommand(
               _ => true,
               _ =>
               {
                   CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(true));
               });

            CancelCommand = new RelayCommand(
               _ => true,
               _ =>
               {
                   CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(false));
               });
        }

        /// <summary>
        /// Sorts folders largest first and keeps the first maxDisplayedFolders of them, each
        /// renamed through PathUtils.GetDirName. Any remaining folders become one entry whose name
        /// carries their count and whose size is their total. Example: sizes 50, 30, 20, 10 with a
        /// maximum of 2 give entries for 50 and 30 plus a summary entry for 2 folders of size 30. A
        /// maximum of 0 puts everything in the summary, and an empty input returns an empty list.
        /// </summary>
        public static List<WidgetFolderNameSize> GetFirstNFoldersAndSumTheRest(List<WidgetFolderNameSize> folders, int maxDisplayedFolders)
        {
            // A negative maximum is rejected. A null folders list throws from LINQ's
            // OrderByDescending instead.
            if (maxDisplayedFolders < 0)
                throw new ArgumentOutOfRangeException(nameof(maxDisplayedFolders));

            folders = folders.OrderByDescending(o => o.Size).ToList();

            var newList = folders
                            .Take(maxDisplayedFolders)
                            .Select(o => new WidgetFolderNameSize(PathUtils.GetDirName(o.Name), o.Size)).ToList();

            // The Skip query is deferred and is enumerated again by Any, Count and Sum; it is
            // cheap because folders is already a materialized list.
            var remainingFolders = folders.Skip(maxDisplayedFolders);

            if (remainingFolders.Any())
            {
                // The summary keeps its formatted text as its name and is not passed through
                // GetDirName.
                newList.Add(new WidgetFolderNameSize(
                    string.Format(Resources.ManageDrivesUnreachableOfflineFoldersMoreFolders_Text, remainingFolders.Count()),
                    remainingFolders.Sum(o => o.Size)));
            }

            return newList;
        }
    }
}
