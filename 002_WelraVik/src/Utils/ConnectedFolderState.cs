/*
 * Names the states a connected folder can be in.
 */
namespace WelraVik.Utils
{
    enum ConnectedFolderState
    {
        /// <summary>
        /// Zero, so an unset field of this type reads as PendingAdd.
        /// </summary>
        PendingAdd = 0x000,
        Registered = 0x001,
        Synced = 0x002,
        PendingDelete = 0x008,
        PendingRemove = 0x010
    }
}
