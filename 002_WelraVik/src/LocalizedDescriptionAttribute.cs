using System;
using System.ComponentModel;
using System.Resources;

namespace WelraVik
{
    /// <summary>
    /// A Description read from a resource, in the current UI culture, each time it is asked for.
    /// A key the resources do not hold gives the key itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string _mResourceKey;
        private readonly ResourceManager _mResourceManager;

        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
        {
            _mResourceKey = resourceKey;
            _mResourceManager = new ResourceManager(resourceType);
        }

        public override string Description => _mResourceManager.GetString(_mResourceKey) ?? _mResourceKey;
    }
}
