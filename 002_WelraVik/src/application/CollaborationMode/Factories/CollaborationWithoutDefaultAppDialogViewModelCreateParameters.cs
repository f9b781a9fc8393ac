/*
 * Abstract base for the inputs used to build a without-default-app dialog view model, shared by
 * the start and rejoin create parameters. It requires four non-empty strings and at least two
 * integrations, and stores everything in get-only properties. Unlike the DTOs, it keeps the
 * process name as a raw string, neither wrapped nor lower-cased.
 */
using System;
using System.Collections.Generic;
using WelraVik.application.CollaborationMode.DTOs;

namespace WelraVik.application.CollaborationMode.Factories
{
    public abstract class CollaborationWithoutDefaultAppDialogViewModelCreateParameters
    {
        public CollaborationWithoutDefaultAppDialogViewModelCreateParameters(
            string documentName,
            string documentLocalPath,
            string localApplicationName,
            string processName,
            IReadOnlyCollection<IntegrationDTO> integrations,
            bool userCanOverwritePolicy)
        {
            if (string.IsNullOrEmpty(documentName))
            {
                throw new ArgumentException($"'{nameof(documentName)}' cannot be null or empty.", nameof(documentName));
            }

            if (string.IsNullOrEmpty(documentLocalPath))
            {
                throw new ArgumentException($"'{nameof(documentLocalPath)}' cannot be null or empty.", nameof(documentLocalPath));
            }

            if (string.IsNullOrEmpty(localApplicationName))
            {
                throw new ArgumentException($"'{nameof(localApplicationName)}' cannot be null or empty.", nameof(localApplicationName));
            }

            // Checked here directly because no ProcessName wrapper is used, so the case is kept:
            // "MyApp" stays "MyApp".
            if (string.IsNullOrEmpty(processName))
            {
                throw new ArgumentException($"'{nameof(processName)}' cannot be null or empty.", nameof(processName));
            }

            if (integrations == null)
            {
                throw new ArgumentNullException(nameof(integrations));
            }
            // Same minimum as CollaborationWithoutDefaultAppParametersDTO: one integration throws,
            // two pass. Null is tested first, so Count is never read on a null collection.
            if (integrations.Count <= 1)
            {
                throw new ArgumentException("At least two integrations should be provided.");
            }

            DocumentName = documentName;
            DocumentLocalPath = documentLocalPath;
            LocalApplicationName = localApplicationName;
            ProcessName = processName;
            Integrations = integrations;
            UserCanOverwritePolicy = userCanOverwritePolicy;
        }

        public string DocumentName { get; }

        public string DocumentLocalPath { get; }

        public string LocalApplicationName { get; }

        public string ProcessName { get; }

        public IReadOnlyCollection<IntegrationDTO> Integrations { get; }

        /// <summary>
        /// Each factory shown passes this flag straight to its dialog view model.
        /// </summary>
        public bool UserCanOverwritePolicy { get; }
    }
}
