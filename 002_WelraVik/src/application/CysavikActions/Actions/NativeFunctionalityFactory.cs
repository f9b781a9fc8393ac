/*
 * Keeps a process-wide registry that maps action names to native functionality objects, built once
 * through a lazily created singleton. The constructor fills the registry with the built-in
 * actions, and callers fetch handlers by name. Name matching ignores case, lookups return null
 * instead of throwing, and the internal members let the registry be changed afterward.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using WelraVik.application.CysavikActions.Actions.NativeFunctionalities;
using WelraVik.IPC.Commands;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CysavikActions.Actions
{
    public class NativeFunctionalityFactory
    {
        /// <summary>
        /// With true, the Lazy runs the constructor at most once across threads. If the constructor
        /// throws, the exception is cached and rethrown on every access to Instance.
        /// </summary>
        private static readonly Lazy<NativeFunctionalityFactory> _instance =
            new Lazy<NativeFunctionalityFactory>(() => new NativeFunctionalityFactory(), true);

        public static NativeFunctionalityFactory Instance => _instance.Value;

        private readonly ConcurrentDictionary<string, INativeFunctionality> _mFunctionalityFactories;
        private readonly Logger _mLogger;

        private NativeFunctionalityFactory()
        {
            // OrdinalIgnoreCase lets "subscribe" find "SUBSCRIBE", and it makes names that differ
            // only by case count as duplicates.
            _mFunctionalityFactories = new ConcurrentDictionary<string, INativeFunctionality>(StringComparer.OrdinalIgnoreCase);
            _mLogger = LogHelper.GetLogger("NativeFunctionalityFactory");

            RegisterBuiltInFunctionalities();
        }

        /// <summary>
        /// Registration stops at the first failure, such as a duplicate name. The error is logged
        /// and rethrown, which fails construction of the singleton. The three CopyLinkFunctionality
        /// instances need distinct names to coexist.
        /// </summary>
        private void RegisterBuiltInFunctionalities()
        {
            try
            {
                RegisterFunctionality(new SearchInThisFolderFunctionality());
                RegisterFunctionality(new AddToCacheFunctionality());
                RegisterFunctionality(new CreateShortcutFunctionality());
                RegisterFunctionality(new SubscribeOfflineFolderFunctionality());
                RegisterFunctionality(new UnsubscribeOfflineFoldersFunctionality());
                RegisterFunctionality(new DuplicateFunctionality());
                RegisterFunctionality(new LockFileFunctionality());
                RegisterFunctionality(new UnlockFileFunctionality());
                RegisterFunctionality(new PintInvokeFunctionality());
                RegisterFunctionality(new CopyLinkFunctionality(CopyLinkType.CopyLink));
                RegisterFunctionality(new CopyLinkFunctionality(CopyLinkType.CopyDirectLink));
                RegisterFunctionality(new CopyLinkFunctionality(CopyLinkType.CopyDesktopLink));
            }
            catch (Exception ex)
            {
                _mLogger.Error(ex, "Failed to register built-in native functionalities");
                throw;
            }
        }

        public void RegisterFunctionality(INativeFunctionality functionality)
        {
            if (string.IsNullOrWhiteSpace(functionality.FunctionalityName))
            {
                throw new ArgumentException("Functionality name cannot be null or empty", nameof(functionality.FunctionalityName));
            }

            if (functionality == null)
            {
                throw new ArgumentNullException(nameof(functionality));
            }

            // TryAdd is atomic: an existing entry under the same name is kept, and the newcomer
            // causes an exception.
            if (!_mFunctionalityFactories.TryAdd(functionality.FunctionalityName, functionality))
            {
                throw new ArgumentException($"Native functionality '{functionality.FunctionalityName}' is already registered", nameof(functionality.FunctionalityName));
            }

            _mLogger.Debug($"Registered native functionality: {functionality.FunctionalityName}");
        }

        /// <summary>
        /// Returns null for a blank or unknown name, so callers must check for null before
        /// executing.
        /// </summary>
        public INativeFunctionality? GetFunctionality(string functionalityName)
        {
            if (string.IsNullOrWhiteSpace(functionalityName))
            {
                _mLogger.Warn("Attempted to get functionality with null or empty name");
                return null;
            }

            if (_mFunctionalityFactories.TryGetValue(functionalityName, out var functionality))
            {
                _mLogger.Debug($"Retrieved native functionality: {functionalityName}");
                return functionality;
            }

            _mLogger.Warn($"Native functionality '{functionalityName}' not found in registry");
            return null;
        }

        public bool IsFunctionalityRegistered(string functionalityName)
        {
            // A blank name returns false without touching the dictionary.
            return !string.IsNullOrWhiteSpace(functionalityName) &&
                   _mFunctionalityFactories.ContainsKey(functionalityName);
        }

        public IEnumerable<string> GetRegisteredFunctionalities()
        {
            // ToList copies the keys, so later registrations or removals do not change the
            // returned sequence.
            return _mFunctionalityFactories.Keys.ToList();
        }

        /// <summary>
        /// Returns false for a blank name or a name that is not registered.
        /// </summary>
        internal bool UnregisterFunctionality(string functionalityName)
        {
            if (string.IsNullOrWhiteSpace(functionalityName))
            {
                return false;
            }

            var removed = _mFunctionalityFactories.TryRemove(functionalityName, out _);
            if (removed)
            {
                _mLogger.Debug($"Unregistered native functionality: {functionalityName}");
            }

            return removed;
        }

        /// <summary>
        /// This removes the built-ins as well. Because the constructor runs only once, the registry
        /// stays empty until RegisterFunctionality is called again.
        /// </summary>
        internal void ClearAll()
        {
            _mFunctionalityFactories.Clear();
            _mLogger.Debug("Cleared all registered native functionalities");
        }
    }
}
