/*
 * Holds the document, application and flag values shared by the collaboration dialog creation
 * parameters, and checks the four text values once in the constructor so that derived parameter
 * types and the factories reading them can rely on those values. The type is abstract, so a
 * concrete subclass such as the join parameters adds its own values and forwards these to this
 * constructor. All properties are get-only, so an instance is fixed once it is built.
 */
using System;

namespace WelraVik.application.CollaborationMode.Factories
{
    public abstract class CollaborationDialogViewModelCreateParameters
    {
        /// <summary>
        /// The four name and path checks run before any property is set. An empty documentName such
        /// as "" therefore throws ArgumentException naming that parameter, and no partly filled
        /// instance exists. processName is not checked and may be stored as null or empty.
        /// </summary>
        public CollaborationDialogViewModelCreateParameters(
            string documentName, 
            string documentLocalPath,
            string localApplicationName,
            string applicationName,
            bool isDefault,
            string processName,
            bool userCanOverwritePolicy,
            bool isCollabProviderFlow,
            bool showCollabProviderCallout
            )
        {
            if (string.IsNullOrEmpty(documentName))
            {
                throw new ArgumentException($"'{nameof(documentName)}' cannot be null or empty", nameof(documentName));
            }

            if (string.IsNullOrEmpty(documentLocalPath))
            {
                throw new ArgumentException($"'{nameof(documentLocalPath)}' cannot be null or empty", nameof(documentLocalPath));
            }

            if (string.IsNullOrEmpty(localApplicationName))
            {
                throw new ArgumentException($"'{nameof(localApplicationName)}' cannot be null or empty", nameof(localApplicationName));
            }

            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException($"'{nameof(applicationName)}' cannot be null or empty.", nameof(applicationName));
            }

            DocumentName = documentName;
            DocumentLocalPath = documentLocalPath;
            LocalApplicationName = localApplicationName;
            ApplicationName = applicationName;
            IsDefault = isDefault;
            ProcessName = processName;
            UserCanOverwritePolicy = userCanOverwritePolicy;
            IsCollabProviderFlow= isCollabProviderFlow;
            ShowCollabProviderCallout= showCollabProviderCallout;
        }

        public string DocumentName { get; }
        public string DocumentLocalPath { get; }
        public string LocalApplicationName { get; }
        public string ApplicationName { get; }
        public bool IsDefault { get; }
        public string ProcessName { get; }
        public bool UserCanOverwritePolicy { get; }
        public bool IsCollabProviderFlow { get; }
        public bool ShowCollabProviderCallout { get; }
    }
}
