/*
 * Parameters for collaborating without a default app, carrying a collection of candidate
 * integrations. The constructor rejects empty drive ID, remote file name and file ID, a null
 * integration collection, and a collection with fewer than two entries. It then stores every value
 * in a get-only property, with the process name wrapped and lower-cased.
 */
using System;
using System.Collections.Generic;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class CollaborationWithoutDefaultAppParametersDTO
    {
        public CollaborationWithoutDefaultAppParametersDTO(
            string driveId, 
            string remoteFileName, 
            string fileId, 
            string processName, 
            bool isSessionActive,
            IReadOnlyCollection<IntegrationDTO> integrations)
        {
            if (string.IsNullOrEmpty(driveId))
            {
                throw new ArgumentException($"'{nameof(driveId)}' cannot be null or empty", nameof(driveId));
            }

            if (string.IsNullOrEmpty(remoteFileName))
            {
                throw new ArgumentException($"'{nameof(remoteFileName)}' cannot be null or empty", nameof(remoteFileName));
            }

            if (string.IsNullOrEmpty(fileId))
            {
                throw new ArgumentException($"'{nameof(fileId)}' cannot be null or empty", nameof(fileId));
            }

            // The null test comes before Count is read, so a null collection raises
            // ArgumentNullException rather than NullReferenceException.
            if (integrations == null)
            {
                throw new ArgumentNullException(nameof(integrations));
            }
            // A count of 0 or 1 is rejected: one integration throws, two pass.
            if (integrations.Count <= 1)
            {
                throw new ArgumentException("At least two integrations should be provided.");
            }

            DriveId = driveId;
            RemoteFileName = remoteFileName;
            FileId = fileId;
            ProcessName = new ProcessName(processName);
            IsSessionActive = isSessionActive;
            // The reference is kept as passed, so later changes made through a mutable backing
            // collection show through here.
            Integrations = integrations;
        }

        public string DriveId { get; }
        
        public string RemoteFileName { get; }
        
        public string FileId { get; }
        
        public ProcessName ProcessName { get; }
        
        public bool IsSessionActive { get; }
        
        public IReadOnlyCollection<IntegrationDTO> Integrations { get; }
    }
}
