/*
 * Caches how much space is needed to resume synchronization, then shows the default toast. The
 * value is read from the message id's parameters and written to the cache before the toast is
 * posted.
 */
using System.Threading.Tasks;
using TaskbarVM = App.TaskbarVM;
using WelraVik.Utils;
using WelraVik.Cache;

namespace WelraVik.application.UIMessages.Posters
{
    public class
        NotEnoughSpaceOnDriveToSynchronizeMessagePoster : DefaultToastNotificationPoster
    {
        #region Private Members

        private readonly ICache<
            NotEnoughSpaceOnDriveToSynchronize> _mNotEnoughSpaceOnDriveToSynchronizeCache;

        #endregion

        #region Constructor & Destructor

        public NotEnoughSpaceOnDriveToSynchronizeMessagePoster(
            ICache<NotEnoughSpaceOnDriveToSynchronize>
                notEnoughSpaceOnDriveToSynchronizeCache,
            TaskbarVM taskbarVM) : base(taskbarVM)
        {
            _mNotEnoughSpaceOnDriveToSynchronizeCache = notEnoughSpaceOnDriveToSynchronizeCache;
        }

        #endregion

        #region Public Methods

        public override async Task
            Post(PostUIMessageEventData postUIMessageEventData)
        {
            // When the parameter is absent the error is logged and processing continues. The cache
            // then receives an object built from the variable's default value.
            if (!postUIMessageEventData.MessageId.Parameters
                .TryGetValue("spaceToResumeSync",
                    out var spaceToResumeSync))
            {
                _mLogger.Error(
                    $"{LogHelper.CallerMemberName()}: Failed to obtain value of spaceToResumeSync.");
            }

            NotEnoughSpaceOnDriveToSynchronize notEnoughSpaceOnDriveToSynchronize =
                new NotEnoughSpaceOnDriveToSynchronize(spaceToResumeSync);
            // Awaiting ensures the cache holds the new value before the toast appears.
            await _mNotEnoughSpaceOnDriveToSynchronizeCache.Set(notEnoughSpaceOnDriveToSynchronize);

            await base.Post(postUIMessageEventData);
        }

        #endregion
    }
}
