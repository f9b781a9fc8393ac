using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CysavikActions.Placeholders
{
    /// <summary>
    /// Singleton factory class for managing and retrieving IFLUIPlaceholderProvider instances.
    /// </summary>
    public class PlaceholderProviderFactory
    {
        /// <summary>
        /// Created lazily in thread-safe mode, so the built-in providers are registered once, on
        /// first access.
        /// </summary>
        private static readonly Lazy<PlaceholderProviderFactory> _instance = new Lazy<PlaceholderProviderFactory>(() => new PlaceholderProviderFactory(), true);
        private readonly ConcurrentDictionary<string, IFLUIPlaceholderProvider> _mProviders;
        private readonly Logger _mLogger;

        /// <summary>
        /// Gets the singleton instance of PlaceholderProviderFactory.
        /// </summary>
        public static PlaceholderProviderFactory Instance => _instance.Value;

        /// <summary>
        /// Private constructor to enforce singleton pattern.
        /// </summary>
        private PlaceholderProviderFactory()
        {
            // Provider names match case-insensitively, so "Pint" and "pint" refer to the same
            // entry.
            _mProviders = new ConcurrentDictionary<string, IFLUIPlaceholderProvider>(StringComparer.OrdinalIgnoreCase);
            _mLogger = LogHelper.GetLogger(nameof(PlaceholderProviderFactory));

            RegisterBuiltInProviders();
        }

        /// <summary>
        /// Registers built-in placeholder providers that ship with the application.
        /// </summary>
        private void RegisterBuiltInProviders()
        {
            try
            {
                RegisterProvider(new PintPlaceholderProvider());
            }
            catch (Exception ex)
            {
                _mLogger.Error(ex, "Failed to register built-in placeholder providers");
                // Rethrowing makes the failure surface wherever Instance is first read, and
                // because the lazy value caches the exception, later reads throw it again.
                throw;
            }
        }

        /// <summary>
        /// Registers a placeholder provider with the factory.
        /// If a provider with the same name already exists, it will throw an exception.
        /// </summary>
        /// <param name="provider">The placeholder provider to register.</param>
        /// <exception cref="ArgumentNullException">Thrown when provider is null.</exception>
        /// <exception cref="ArgumentException">Thrown when a provider with the same name is already registered.</exception>
        public void RegisterProvider(IFLUIPlaceholderProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            if (string.IsNullOrWhiteSpace(provider.Name))
            {
                throw new ArgumentException("Placeholder provider name cannot be null or empty", nameof(provider));
            }

            // TryAdd keeps registration atomic: when two callers register the same name at once,
            // exactly one of them wins.
            if (!_mProviders.TryAdd(provider.Name, provider))
            {
                throw new ArgumentException($"Placeholder provider '{provider.Name}' is already registered", nameof(provider));
            }

            _mLogger.Debug($"Registered placeholder provider: {provider.Name}");
        }

        /// <summary>
        /// Retrieves a placeholder provider by its name.
        /// </summary>
        /// <param name="name">The name of the placeholder provider to retrieve.</param>
        /// <returns>The placeholder provider with the specified name, or null if not found.</returns>
        public IFLUIPlaceholderProvider GetProvider(string name)
        {
            // A null or blank name always gives null rather than an exception.
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            _mProviders.TryGetValue(name, out IFLUIPlaceholderProvider provider);
            return provider;
        }

        /// <summary>
        /// Checks if a placeholder provider with the specified name is registered.
        /// </summary>
        /// <param name="name">The name of the placeholder provider to check.</param>
        /// <returns>True if a provider with the specified name is registered; otherwise, false.</returns>
        public bool IsProviderRegistered(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && _mProviders.ContainsKey(name);
        }

        /// <summary>
        /// Gets all registered placeholder provider names.
        /// </summary>
        /// <returns>A collection of registered placeholder provider names.</returns>
        public IEnumerable<string> GetRegisteredProviders()
        {
            // Returns a snapshot, so registering or removing providers afterwards does not affect
            // a caller that is enumerating it.
            return _mProviders.Keys.ToList();
        }

        /// <summary>
        /// Removes a placeholder provider by its name.
        /// </summary>
        /// <param name="name">The name of the placeholder provider to remove.</param>
        /// <returns>True if the provider was successfully removed; otherwise, false.</returns>
        internal bool UnregisterProvider(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            return _mProviders.TryRemove(name, out _);
        }
    }
}
