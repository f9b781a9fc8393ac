namespace WelraVik.IPC.Models
{
    /// <summary>
    /// None is -1 so that it stays apart from NAV at 0; the rest rise from R = 1 to MOD = 4.
    /// </summary>
    public enum FolderPermission // default permissions enumeration for setting user permissions for folder
    {
        None = -1,
        NAV = 0,
        R = 1,
        RW = 2,
        RWD = 3,
        MOD = 4,
    }
}
