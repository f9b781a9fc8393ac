/*
 * Contract for fetching the next icon in a named animation sequence.
 */
namespace WelraVik.Utils
{
    public interface IAnimatedIcon
    {
        string GetNextAnimatedIcon(string key);
    }
}
