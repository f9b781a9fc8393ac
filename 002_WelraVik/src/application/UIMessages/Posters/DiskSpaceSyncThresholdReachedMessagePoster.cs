/*
 * Stores the disk-space threshold values carried by the message in a cache, then shows the default
 * toast. Both values come from the message id's parameters. The cache is written before the toast
 * is posted.
 */
using System.Threading.Tasks;
using TaskbarVM = App.TaskbarVM;
using WelraVik.Utils;
using WelraVik.Cache;

namespace WelraVik.application.UIMessages.Posters
{
    public class DiskSpaceSyncThresholdReachedMessagePoster : DefaultToastNotificationPoster
    {
        private readonly ICache<
            DiskSpaceSyncThreshold> _mDiskSpaceSyncThresholdCache;

        #region Constructor

        public DiskSpaceSyncThresholdReachedMessagePoster(
            ICache<DiskSpaceSyncThreshold>
                diskSpaceSyncThresholdCache, TaskbarVM taskbarVM) : base(taskbarVM)
        {
            _mDiskSpaceSyncThresholdCache = diskSpaceSyncThresholdCache;
        }

        #endregion

        public override async Task
            Post(PostUIMessageEventData postUIMessageEventData)
        {
            // A missing parameter is only logged. The out variable keeps its default value, and
            // the cache is still written with it.
            if (!postUIMessageEventData.MessageId.Parameters
                .TryGetValue("minSpaceToResumeSync",
                    out var minSpaceToResumeSync))
            {
                _mLogger.Error(
                    $"{LogHelper.CallerMemberName()}: Failed to obtain value of minSpaceToResumeSync.");
            }

            if (!postUIMessageEventData.MessageId.Parameters
                .TryGetValue("threshold", out var threshold))
            {
                _mLogger.Error(
                        $"{LogHelper.CallerMemberName()}: Failed to obtain value of threshold.");
            }

            // The threshold is passed first and the resume value second.
            DiskSpaceSyncThreshold diskSpaceSyncThreshold = new DiskSpaceSyncThreshold(threshold, minSpaceToResumeSync);
            // Awaiting the cache write means it has completed before base.Post starts.
            await _mDiskSpaceSyncThresholdCache.Set(diskSpaceSyncThreshold);

            await base.Post(postUIMessageEventData);
        }
    }
}
