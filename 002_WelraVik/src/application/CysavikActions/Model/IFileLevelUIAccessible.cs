/*
 * Exposes members by string name and returns them untyped as object, leaving the cast to callers.
 */
namespace WelraVik.application.CysavikActions.Model
{
    public interface IFileLevelUIAccessible
    {
        object Access(string memberName);
    }
}
