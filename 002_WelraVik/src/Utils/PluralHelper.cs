/*
 * Chooses the plural form of a localized string for a count, using the culture of the program's
 * Resources. GetPluralIndex picks form 0, 1 or 2 by Polish, Russian or English-style rules. The
 * resource name is the key for form 0 and "key_index" otherwise, and GetPluralForm looks that name
 * up in the resource manager.
 */
using WelraVik.Properties;
using System.Globalization;
using System.Resources;

namespace WelraVik.Utils
{
    internal class PluralHelper
    {
        static CultureInfo Culture
        {
            get
            {
                return Resources.Culture;
            }
        }

        static ResourceManager ResourceManager
        {
            get
            {
                return Resources.ResourceManager;
            }
        }

        private static int GetPluralIndex(int n)
        {
            // A null culture is treated as English.
            string lang = Culture?.Name ?? "en";

            // Polish
            if (lang.ToLower().StartsWith("pl"))
            {
                // Polish: 1 gives form 0. A last digit of 2–4 outside 12–14 gives form 1, so 22
                // gives 1. Everything else gives form 2, so 5, 12 and 25 give 2.
                if (n == 1)
                {
                    return 0;
                }
                else
                {
                    if (n % 10 < 2 || n % 10 > 4 || (n % 100 >= 10 && n % 100 < 20))
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }

            // Russian
            if (lang.ToLower().StartsWith("ru"))
            {
                // Russian: a last digit of 1 other than 11 gives form 0, so 21 gives 0. Otherwise
                // the Polish split between forms 1 and 2 applies.
                if (n % 10 == 1 && n % 100 != 11)
                {
                    return 0;
                }
                else // missed Belarusian and Ukrainian
                {
                    if (n % 10 < 2 || n % 10 > 4 || (n % 100 >= 10 && n % 100 < 20))
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }

            // English. Other languages for example Germany have to be added here.
            return (n == 1) ? 0 : 1;
        }

        public static string GetPluralResourceName(string key, int n)
        {
            var index = GetPluralIndex(n);
            if (index == 0)
            {
                return key;
            }
            else
            {
                // For example, key "Files" with n = 5 under Polish gives "Files_2"; under English,
                // n = 1 gives "Files".
                return string.Format("{0}_{1}", key, index);
            }
        }

        public static string GetPluralForm(string key, int n)
        {
            string resourceName = GetPluralResourceName(key, n);
            var resource = ResourceManager.GetString(resourceName, Culture);
            // A missing resource is logged as an error, and an empty string is returned instead of
            // null.
            if (resource == null)
            {
                LogHelper.GetLogger($"{nameof(GetPluralForm)}").Error("Missing resource: " + resourceName);
                return string.Empty;
            }
            else
            {
                return resource;
            }
        }
    }
}
