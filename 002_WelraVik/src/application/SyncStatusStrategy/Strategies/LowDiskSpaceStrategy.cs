/*
 * Does nothing when run for a low disk space status.
 */
namespace WelraVik.application.SyncStatusStrategy.Strategies
{
    public class LowDiskSpaceStrategy : ISyncStatusStrategy
    {
        public void Execute()
        {
        }
    }
}
