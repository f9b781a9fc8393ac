/*
 * Six badge kinds, ranging from none through informational to critical.
 */
namespace WelraVik.Controls
{
    public enum BadgeType
    {
        None = 0,
        Informational = 1,
        Attention = 2,
        Success = 3,
        Caution = 4,
        Critical = 5,
    }
}
