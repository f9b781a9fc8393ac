using WelraVik.application.CysavikActions.Model;
using WelraVik.application.CysavikActions.ViewModels;
using WelraVik.Utils;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace WelraVik.application.CysavikActions.Actions
{
    /// <summary>
    /// Factory for managing custom renderers in fl-ui.
    /// Custom renderers provide a way to extend the fl-ui capabilities
    /// with registered, named renderers.
    /// </summary>
    public class CustomRendererFactory
    {
        /// <summary>
        /// Lazy gives one shared instance that is created thread-safely on first access.
        /// </summary>
        private static readonly Lazy<CustomRendererFactory> _instance =
            new Lazy<CustomRendererFactory>(() => new CustomRendererFactory());

        private readonly ConcurrentDictionary<string, IFileLevelUICustomRenderer> _mRenderers;
        private readonly Logger _mLogger;

        /// <summary>
        /// Gets the singleton instance of the CustomRendererFactory.
        /// </summary>
        public static CustomRendererFactory Instance => _instance.Value;

        /// <summary>
        /// Initializes a new instance of the CustomRendererFactory class.
        /// </summary>
        public CustomRendererFactory()
        {
            // Names are case-insensitive, so "Foo" and "foo" count as the same renderer and cannot
            // both be registered.
            _mRenderers = new ConcurrentDictionary<string, IFileLevelUICustomRenderer>(StringComparer.OrdinalIgnoreCase);
            _mLogger = LogHelper.GetLogger("CustomRendererFactory");
        }

        /// <summary>
        /// Registers a custom renderer with the factory.
        /// </summary>
        /// <param name="renderer">The renderer to register</param>
        /// <exception cref="ArgumentNullException">Thrown when renderer is null</exception>
        /// <exception cref="ArgumentException">Thrown when renderer name is null, empty, or already registered</exception>
        public void Register(IFileLevelUICustomRenderer renderer)
        {
            if (renderer == null)
            {
                throw new ArgumentNullException(nameof(renderer));
            }

            if (string.IsNullOrWhiteSpace(renderer.Name))
            {
                throw new ArgumentException("Renderer name cannot be null or empty", nameof(renderer.Name));
            }

            // TryAdd keeps registration atomic, so when two threads register the same name at the
            // same time, exactly one fails.
            if (!_mRenderers.TryAdd(renderer.Name, renderer))
            {
                throw new ArgumentException($"Custom renderer '{renderer.Name}' is already registered", nameof(renderer.Name));
            }

            _mLogger.Debug($"Registered custom renderer: {renderer.Name}");
        }

        /// <summary>
        /// Checks if a custom renderer with the specified name is registered.
        /// </summary>
        /// <param name="name">The name of the renderer to check</param>
        /// <returns>True if the renderer is registered, false otherwise</returns>
        public bool IsRegistered(string name)
        {
            // A blank name is always reported as unregistered and never reaches the dictionary
            // lookup.
            return !string.IsNullOrWhiteSpace(name) && _mRenderers.ContainsKey(name);
        }

        /// <summary>
        /// Attempts to build a ViewModel using the specified custom renderer.
        /// </summary>
        /// <param name="name">The name of the custom renderer to use</param>
        /// <param name="argument">The argument to pass to the renderer</param>
        /// <param name="context">The context object passed to the renderer</param>
        /// <param name="engine">The engine for evaluating expressions</param>
        /// <param name="viewModel">The resulting ViewModel if successful</param>
        /// <returns>True if the renderer was found and successfully built a ViewModel, false otherwise</returns>
        public bool TryBuild(string name, string argument, IFileLevelUIContextObject context, FileLevelUILangEngine engine, out CysavikActionViewModelBase viewModel)
        {
            viewModel = null;

            // An unknown name and a renderer that returns null both give false, so a caller cannot
            // tell the two cases apart.
            if (string.IsNullOrWhiteSpace(name) || !_mRenderers.TryGetValue(name, out IFileLevelUICustomRenderer renderer))
            {
                return false;
            }

            viewModel = renderer.Build(argument, context, engine);
            return viewModel != null;
        }

        /// <summary>
        /// Gets all registered custom renderer names.
        /// </summary>
        /// <returns>An enumerable of registered renderer names</returns>
        public IEnumerable<string> GetRegisteredRenderers()
        {
            // Returns a snapshot, so later registrations do not change the list the caller already
            // has.
            return _mRenderers.Keys.ToList();
        }

        /// <summary>
        /// Unregisters a custom renderer.
        /// </summary>
        /// <param name="name">The name of the renderer to unregister</param>
        /// <returns>True if the renderer was unregistered, false if it wasn't found</returns>
        internal bool Unregister(string name)
        {
            // Blank names return false rather than throwing, the same way as IsRegistered.
            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            bool removed = _mRenderers.TryRemove(name, out _);
            if (removed)
            {
                _mLogger.Debug($"Unregistered custom renderer: {name}");
            }
            return removed;
        }

        /// <summary>
        /// Clears all registered renderers.
        /// </summary>
        internal void ClearAll()
        {
            // This also removes renderers that other components registered, since the instance is
            // shared.
            _mRenderers.Clear();
            _mLogger.Debug("Cleared all registered custom renderers");
        }
    }
}
