/*
 * A strategy with a parameterless, synchronous Execute that returns nothing.
 */
namespace WelraVik.application.SyncStatusStrategy.Strategies
{
    public interface ISyncStatusStrategy
    {
        void Execute();
    }
}
