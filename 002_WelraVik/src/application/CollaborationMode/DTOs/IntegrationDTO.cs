/*
 * Describes one integration a document can be opened with: identifiers, names, an icon URL and an
 * optional size limit. The integration ID, application ID, application name and editor name must
 * be non-empty. The icon URL, limit and mismatching-integration name are not checked.
 */
using System;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class IntegrationDTO
    {
        public IntegrationDTO(string integrationId, string applicationId, string applicationName, string editorName, string iconUrl, int? limitInKB, string limitMismatchingIntegrationName)
        {
            if (string.IsNullOrEmpty(integrationId))
            {
                throw new ArgumentException($"'{nameof(integrationId)}' cannot be null or empty.", nameof(integrationId));
            }

            if (string.IsNullOrEmpty(applicationId))
            {
                throw new ArgumentException($"'{nameof(applicationId)}' cannot be null or empty.", nameof(applicationId));
            }

            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException($"'{nameof(applicationName)}' cannot be null or empty.", nameof(applicationName));
            }

            if (string.IsNullOrEmpty(editorName))
            {
                throw new ArgumentException($"'{nameof(editorName)}' cannot be null or empty.", nameof(editorName));
            }

            IntegrationId = integrationId;
            ApplicationId = applicationId;
            ApplicationName = applicationName;
            EditorName = editorName;
            // IconUrl is not checked here, but each factory wraps it in a
            // System.Security.Policy.Url when it builds the view models.
            IconUrl = iconUrl;
            // A null LimitInKB is kept and passed unchanged into the integration view models the
            // factories build.
            LimitInKB = limitInKB;
            LimitMismatchingIntegrationName = limitMismatchingIntegrationName;
        }
        
        public string IntegrationId { get; }
        
        public string ApplicationId { get; }
        
        public string ApplicationName { get; }
        
        public string EditorName { get; }
        
        public string IconUrl { get; }
        
        /// <summary>
        /// Unlike the identifying values, the limit and the mismatching-integration name have
        /// public setters and can change after construction.
        /// </summary>
        public int? LimitInKB { get; set; }
        
        public string LimitMismatchingIntegrationName { get; set; }
    }
}
