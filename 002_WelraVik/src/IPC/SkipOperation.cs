/*
 * Skip operation kinds: cloud-side ones are 1–3, local ones 11–13, None is 0.
 */
namespace WelraVik.IPC
{
    public enum SkipOperation
    {
        None = 0,
        Upload = 1,
        MoveInCloud = 2,
        DeleteInCloud = 3,
        Download = 11,
        LocalMove = 12,
        LocalDelete = 13,
    }
}
