/*
 * Wraps the sync status that the strategy factory uses to choose which strategy to build.
 */
using WelraVik.IPC.Models;

namespace WelraVik.application.SyncStatusStrategy.DTOs
{
    public class SyncStatusStrategyDTO
    {
        public SyncStatusStrategyDTO(SyncStatus syncStatus)
        {
            SyncStatus = syncStatus;
        }

        public SyncStatus SyncStatus { get; }
    }
}
