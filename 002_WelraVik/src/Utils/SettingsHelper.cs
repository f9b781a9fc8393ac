using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.Utils
{
    /// <summary>
    /// The UI's own per-user settings (onboarding flags, window positions), kept as one JSON file
    /// in SettingsDirectory. Core writes its files for the UI (cloud configuration, avatars) to
    /// the same directory.
    /// </summary>
    public static class SettingsHelper
    {
        private static readonly ISettingsHelper _mInstance = new JsonFileSettingsHelper(Path.Combine(SettingsDirectory, "ui_settings.json"));

        public static string SettingsDirectory => Path.Combine(UCUtils.EgDataStorageDirectory, "Settings");

        public static object GetValue(string key, object defaultValue = null)
        {
            return _mInstance.GetValue(key, defaultValue);
        }

        public static void SetValue(string key, object value)
        {
            _mInstance.SetValue(key, value);
        }

        public static void CreateSettingsDirectoryIfNotExists()
        {
            Directory.CreateDirectory(SettingsDirectory);
        }

        /// <summary>
        /// Reads the file on each GetValue and rewrites it on each SetValue, so several processes
        /// of the same user see each other's changes. Values keep their JSON types: bool, string,
        /// DateTime (ISO text), long and double.
        /// </summary>
        private class JsonFileSettingsHelper : ISettingsHelper
        {
            private readonly string _mFilePath;
            private readonly object _mLock = new object();

            public JsonFileSettingsHelper(string filePath)
            {
                _mFilePath = filePath;
            }

            public object GetValue(string key, object defaultValue = null)
            {
                lock (_mLock)
                {
                    return Load().TryGetValue(key, out JToken value) && value.Type != JTokenType.Null
                        ? ((JValue)value).Value
                        : defaultValue;
                }
            }

            public void SetValue(string key, object value)
            {
                lock (_mLock)
                {
                    var settings = Load();
                    settings[key] = value == null ? JValue.CreateNull() : new JValue(value);
                    try
                    {
                        CreateSettingsDirectoryIfNotExists();
                        File.WriteAllText(_mFilePath, settings.ToString(Formatting.Indented));
                    }
                    catch (Exception e)
                    {
                        LogHelper.GetLogger(nameof(SettingsHelper)).Warn($"{LogHelper.GetMethodName()}: cannot save {key}: {e.Message}");
                    }
                }
            }

            /// <summary>
            /// A missing or damaged file reads as no settings, so every key gets its default.
            /// </summary>
            private JObject Load()
            {
                try
                {
                    if (File.Exists(_mFilePath))
                    {
                        return JObject.Parse(File.ReadAllText(_mFilePath));
                    }
                }
                catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
                {
                    LogHelper.GetLogger(nameof(SettingsHelper)).Warn($"{LogHelper.GetMethodName()}: cannot read {_mFilePath}: {e.Message}");
                }

                return new JObject();
            }
        }
    }
}
