/*
 * Connected folder states: the first three are 0 to 2, the last two 8 and 16.
 */
namespace WelraVik.IPC.Models
{
    public enum ConnectedFolderState
    {
        PendingAdd,
        Registered,
        Synced,
        PendingDelete = 8,
        PendingRemove = 16
    }
}
