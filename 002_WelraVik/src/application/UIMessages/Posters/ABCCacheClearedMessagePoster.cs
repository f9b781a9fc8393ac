/*
 * Shows the default toast for the ABC cache cleared message, except when the application-level UI
 * reports itself active and not minimized. In that case it only writes a debug log entry.
 */
using System.Threading.Tasks;
using TaskbarVM = App.TaskbarVM;
using WelraVik.Utils;
using WelraVik.application.ApplicationLevelUI;

namespace WelraVik.application.UIMessages.Posters
{
    public class ABCCacheClearedMessagePoster : DefaultToastNotificationPoster
    {
        private readonly IApplicationLevelUIFacade _mAluiFacade;

        public ABCCacheClearedMessagePoster(TaskbarVM taskbarVM, IApplicationLevelUIFacade aluiFacade) : base(taskbarVM)
        {
            _mAluiFacade = aluiFacade;
        }

        public override Task Post(PostUIMessageEventData postUIMessageEventData)
        {
            // If the facade is null, `?.` gives null and the comparison is false, so the toast is
            // still posted.
            if (_mAluiFacade?.IsAluiActiveAndNotMinimized == true)
            {
                _mLogger.Debug(
                    $"{LogHelper.CallerMemberName()}: ALUI is active and not minimized, skipping system toast for ABC cache cleared.");
                return Task.CompletedTask;
            }

            return base.Post(postUIMessageEventData);
        }
    }
}
