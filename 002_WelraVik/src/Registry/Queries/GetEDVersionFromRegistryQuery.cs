/*
 * Reads the installed product version from the registry, parses it into a four-part
 * WELNOVELVersion and keeps it in the process-wide MemoryCache under a fixed key. Get serves the
 * cached value and reloads only when the entry is missing. Set and ClearCache write or remove that
 * entry through Data. Every write, clearing included, raises DataChanged.
 */
using WelraVik;
using WelraVik.Cache;
using WelraVik.Registry.Queries;
using WelraVik.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.Caching;
using System.Threading.Tasks;

namespace WelraVik.Registry.Queries
{
    public class GetEDVersionFromRegistryQuery : IGetEDVersionQuery, ICache<WELNOVELVersion>
    {
        private readonly NLog.Logger _mLogger;
        private readonly ObjectCache _mCache;
        private static readonly string _mCacheKey = "GetEDVersionFromRegistryQuery";

        private const string CysavikDriveRegistryHKLMWow64NodePath = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Cysavik\Cysavik Drive";
        private const string CysavikDriveRegistryHKLM32bOSNodePath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Cysavik\Cysavik Drive";
        private const string EdVersionKey = @"setup.msi.version.product";

        public GetEDVersionFromRegistryQuery()
        {
               // MemoryCache.Default is shared by the whole process, so all instances of this
               // query see the same cached version.
               _mCache = MemoryCache.Default;
            _mLogger = NLog.LogManager.GetLogger(nameof(GetEDVersionFromRegistryQuery));
        }

        public WELNOVELVersion Get()
        {
            var welnovelVersion = this.Data;
            if (welnovelVersion == null)
            {
                // A failed load returns null, which removes the entry instead of caching it, so
                // the next Get reads the registry again.
                welnovelVersion = LoadData();
                this.Data = welnovelVersion;
            }
            return welnovelVersion;
        }

        private WELNOVELVersion LoadData()
        {
            string welnovelVersionString = null;
            // The WOW6432Node path is tried first and the plain path second; the first non-empty
            // value wins.
            var registryPathes = new List<string> { CysavikDriveRegistryHKLMWow64NodePath, CysavikDriveRegistryHKLM32bOSNodePath };

            foreach (var regPath in registryPathes)
            {
                RegHelper.TryGetValue(regPath, EdVersionKey, "", out object val);
                var versionString = (string)val;
                if (!string.IsNullOrEmpty(versionString))
                {
                    welnovelVersionString = versionString;
                    break;
                }
            }

            if (welnovelVersionString == null)
            {
                _mLogger.Error("Failed acquiring version string");
                return null;
            }

            try
            {
                var versionParts = welnovelVersionString.Split('.');

                return new WELNOVELVersion(
                    int.Parse(versionParts[0]),
                    int.Parse(versionParts[1]),
                    int.Parse(versionParts[2]),
                    int.Parse(versionParts[3]));
            }
            catch
            {
                _mLogger.Error("Failed parsing version string: \"" + welnovelVersionString + "\"");
                return null;
            }
        }

        public WELNOVELVersion Data
        {
            get
            {
                // The as-cast yields null both when the key is absent and when it holds another
                // type.
                return _mCache[_mCacheKey] as WELNOVELVersion;
            }
            private set
            {
                if (value == null)
                {
                    _mCache.Remove(_mCacheKey);
                }
                else
                {
                    _mCache[_mCacheKey] = value;
                }
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler DataChanged;

        public Task ClearCache()
        {
            Data = null;
            return Task.CompletedTask;
        }

        public Task Set(WELNOVELVersion data)
        {
            Data = data;
            return Task.CompletedTask;
        }
    }
}
