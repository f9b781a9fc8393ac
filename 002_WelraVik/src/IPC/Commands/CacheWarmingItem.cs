/*
 * Holds one path to warm and whether that path is a folder.
 */
namespace WelraVik.IPC.Commands;

public class CacheWarmingItem
{
    public string Path { get; set; }

    public bool IsFolder { get; set; }
}
