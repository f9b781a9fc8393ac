/*
 * Stores and reads settings by string key as untyped objects. GetValue takes a fallback value that
 * defaults to null.
 */
namespace WelraVik.Utils
{
    public interface ISettingsHelper
    {
        void SetValue(string key, object value);

        object GetValue(string key, object defaultValue = null);
    }
}
