using System.Collections.Generic;
using WelraVik.Properties;

namespace WelraVik.Utils
{
    public static class PostUIMessageHelper
    {
        /// <summary>
        /// Title of one message mapped to the title shown when several are merged into one
        /// notification; the merged title gets the number of messages as "{count}".
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> NormalToAggregateCountTitle = new Dictionary<string, string>
        {
            { nameof(Resources.UnableToCreateFile_Title), nameof(Resources.UnableToCreateManyFIles_Title) },
            { nameof(Resources.UnableToDeleteFile_Title), nameof(Resources.UnableToDeleteManyFiles_Title) },
            { nameof(Resources.UnableToMoveFile_Title), nameof(Resources.UnableToMoveManyFiles_Title) },
            { nameof(Resources.UnableToRenameFile_Title), nameof(Resources.UnableToRenameManyFiles_Title) },
            { nameof(Resources.UnableToUploadFile_Title), nameof(Resources.UnableToUploadManyFiles_Title) },
        };

        /// <summary>
        /// Title of one message mapped to the plural title, without a count, shown when several
        /// are merged.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> NormalToAggregateSpecialTitle = new Dictionary<string, string>
        {
            { nameof(Resources.FileUnlocked_Title), nameof(Resources.FilesUnlocked_Title) },
            { nameof(Resources.LockExpired_Title), nameof(Resources.LocksExpired_Title) },
            { nameof(Resources.LockReleased_Title), nameof(Resources.LocksReleased_Title) },
            { nameof(Resources.FolderWillBeAccessibleOffline_Title), nameof(Resources.ManyFoldersWillBeAccessibleOffline_Title) },
            { nameof(Resources.FolderIsAccessibleOnline_Title), nameof(Resources.ManyFoldersAreAccessibleOnline_Title) },
        };

        /// <summary>
        /// Messages that would show the same texts (whatever their parameters) share a key, so
        /// they are throttled and merged together.
        /// </summary>
        public static string GetAggregationKey(PostUIMessageEventData data)
        {
            return $"{data.IsDialog}|{data.TitleId?.ResourceName}|{data.MessageId?.ResourceName}";
        }

        /// <summary>
        /// The resource text in the current UI culture with every "{name}" replaced by the value
        /// of that parameter; null when there is no such resource.
        /// </summary>
        public static string GetStringFromId(MessageId messageId)
        {
            if (string.IsNullOrEmpty(messageId?.ResourceName))
            {
                return null;
            }

            string text = Resources.ResourceManager.GetString(messageId.ResourceName, Resources.Culture);
            if (text == null || messageId.Parameters == null)
            {
                return text;
            }

            foreach (var parameter in messageId.Parameters)
            {
                text = text.Replace("{" + parameter.Key + "}", parameter.Value ?? string.Empty);
            }

            return text;
        }
    }
}
