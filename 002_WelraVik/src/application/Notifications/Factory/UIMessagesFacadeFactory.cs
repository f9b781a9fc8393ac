/*
 * Builds the UI messages facade from one set of creation parameters. It makes a toast poster bound
 * to the taskbar view model, a general dialog poster, and a table that sends particular message
 * types to their own posters. The taskbar view model and the optional application-level UI facade
 * arrive through UIMessagesCreationParameters and go only to the posters that use them. Posters
 * that need the dialog service or a cache take the shared Instance values, not anything from the
 * parameters.
 */
using App;
using Common;
using Common.Dialog;
using WelraVik.application.ApplicationLevelUI;
using WelraVik.application.UIMessages;
using WelraVik.application.UIMessages.Posters;
using WelraVik.Cache;
using WelraVik.Utils;
using System.Collections.Generic;

using static WelraVik.application.UIMessages.UIMessagesFacade;

namespace WelraVik.application.Notifications.Factory
{
    public class UIMessagesCreationParameters
    {
        /// <summary>
        /// aluiFacade defaults to null, and whatever is passed goes unchanged to the two
        /// cache-cleared posters, which are its only users here.
        /// </summary>
        public UIMessagesCreationParameters(TaskbarVM taskBarVM, IApplicationLevelUIFacade aluiFacade = null)
        {
            TaskBarVM = taskBarVM;
            AluiFacade = aluiFacade;
        }

        public TaskbarVM TaskBarVM { get; }

        public IApplicationLevelUIFacade AluiFacade { get; }
    }

    public class UIMessagesFacadeFactory : IFactory<IUIMessagesFacade, UIMessagesCreationParameters>
    {
        /// <summary>
        /// Each call builds new poster objects, while the dialog service and caches they wrap are
        /// the same shared instances every time. The two cache-cleared entries use the same poster
        /// type but get separate instances.
        /// </summary>
        public IUIMessagesFacade Create(UIMessagesCreationParameters parameters)
        {
            var singleToastNotificationPoster = new DefaultToastNotificationPoster(parameters.TaskBarVM);
            var singleMessagePoster = new DefaultMessagePoster(DialogService.Instance);
            // Keyed by MessageType, so each resource name and dialog flag pair may appear only once or the
            // initializer throws.
            var messagePosters = new Dictionary<MessageType, IMessagePoster>
            {
                { new MessageType(isDialog: true, resourceName: "TooBigFolderSizeToSynchronizeAsk_Message"), new TooBigFolderSizeToSynchornizeAskMessagePoster(DialogService.Instance, new DispatcherWrapper()) },
                { new MessageType(isDialog: false, resourceName: "LowDiskSpaceOnDriveToSynchronize_Message"), new DiskSpaceSyncThresholdReachedMessagePoster(DiskSpaceSyncThresholdCache.Instance, parameters.TaskBarVM) },
                { new MessageType(isDialog: false, resourceName: "NotEnoughSpaceOnDriveToSynchronize_Message"), new NotEnoughSpaceOnDriveToSynchronizeMessagePoster(NotEnoughSpaceOnDriveToSynchronizeCache.Instance, parameters.TaskBarVM) },
                { new MessageType(isDialog: false, resourceName: "ABCCacheClearedSuccess_Message"), new ABCCacheClearedMessagePoster(parameters.TaskBarVM, parameters.AluiFacade) },
                { new MessageType(isDialog: false, resourceName: "ABCCacheClearedFailed_Message"), new ABCCacheClearedMessagePoster(parameters.TaskBarVM, parameters.AluiFacade) },
            };

            // Argument order is toast poster, then general message poster, then the per-type
            // table.
            return new UIMessagesFacade(singleToastNotificationPoster, singleMessagePoster, messagePosters);
        }
    }
}
