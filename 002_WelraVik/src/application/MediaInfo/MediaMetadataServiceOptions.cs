/*
 * Holds the read budget; the default long.MaxValue leaves reads effectively unbounded.
 */
namespace WelraVik.application.MediaInfo;

public class MediaMetadataServiceOptions
{
    public const long DefaultBudgetBytes = long.MaxValue;
    public long BudgetBytes { get; set; } = DefaultBudgetBytes;
}
