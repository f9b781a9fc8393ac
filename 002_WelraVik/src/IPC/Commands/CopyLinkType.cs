/*
 * Selects which of three link kinds a copy-link command produces.
 */
namespace WelraVik.IPC.Commands
{
    public enum CopyLinkType
    {
        CopyLink = 0,
        CopyDirectLink = 1,
        CopyDesktopLink = 2,
    }
}
