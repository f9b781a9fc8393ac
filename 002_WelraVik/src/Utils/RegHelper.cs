using System;

namespace WelraVik.Utils
{
    /// <summary>
    /// Registry reads that never throw. Key paths are full paths starting with the hive, e.g.
    /// "HKEY_CURRENT_USER\SOFTWARE\...".
    /// </summary>
    public static class RegHelper
    {
        private const string PersonalizeKeyPath = @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\Personalize";
        private const string AppsUseLightThemeValueName = "AppsUseLightTheme";

        /// <summary>
        /// Returns true and the stored value when the value exists; otherwise false and
        /// defaultValue.
        /// </summary>
        public static bool TryGetValue(string keyPath, string valueName, object defaultValue, out object value)
        {
            try
            {
                // Written in full: inside WelraVik the name Registry is the WelraVik.Registry
                // namespace.
                object stored = Microsoft.Win32.Registry.GetValue(keyPath, valueName, null);
                if (stored != null)
                {
                    value = stored;
                    return true;
                }
            }
            catch (Exception e)
            {
                LogHelper.GetLogger(nameof(RegHelper)).Warn($"{LogHelper.GetMethodName()}: cannot read {keyPath}\\{valueName}: {e.Message}");
            }

            value = defaultValue;
            return false;
        }

        /// <summary>
        /// Whether Windows is set to show apps in the light theme (the default when the setting
        /// is absent).
        /// </summary>
        public static bool IsLightTheme()
        {
            TryGetValue(PersonalizeKeyPath, AppsUseLightThemeValueName, 1, out object value);
            return !(value is int flag) || flag != 0;
        }
    }
}
