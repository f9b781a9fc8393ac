/*
 * Abstract base for the start, join and progress collaboration parameters. The constructor
 * requires five non-empty identifiers and wraps the process name. It exposes every value as a
 * get-only property. ApplicationName is the one value left to subclasses, through its protected
 * setter.
 */
using System;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public abstract class CollaborationParametersDTO
    {
        public CollaborationParametersDTO(string driveId, string remoteFileName, string fileId, string appId, string integrationId, string processName, bool isSessionActive)
        {
            // Each check throws ArgumentException naming its parameter. The checks run in order,
            // so if both driveId and fileId are empty, only driveId is reported.
            if (string.IsNullOrEmpty(driveId)) throw new ArgumentException($"'{nameof(driveId)}' cannot be null or empty", nameof(driveId));
            if (string.IsNullOrEmpty(remoteFileName)) throw new ArgumentException($"'{nameof(remoteFileName)}' cannot be null or empty", nameof(remoteFileName));
            if (string.IsNullOrEmpty(fileId)) throw new ArgumentException($"'{nameof(fileId)}' cannot be null or empty", nameof(fileId));
            if (string.IsNullOrEmpty(appId)) throw new ArgumentException($"'{nameof(appId)}' cannot be null or empty", nameof(appId));
            if (string.IsNullOrEmpty(integrationId)) throw new ArgumentException($"'{nameof(integrationId)}' cannot be null or empty", nameof(integrationId));

            DriveId = driveId;
            RemoteFileName = remoteFileName;
            FileId = fileId;
            AppId = appId;
            IntegrationId = integrationId;
            // processName is not checked in this constructor. ProcessName's constructor throws for
            // null or empty input and lower-cases the value, so "MyApp" is stored as "myapp".
            ProcessName = new ProcessName(processName);
            IsSessionActive = isSessionActive;
        }

        public string DriveId { get; }
        
        public string RemoteFileName { get; }
        
        public string FileId { get; }
        
        public string AppId { get; }
        
        public string IntegrationId { get; }
        
        public ProcessName ProcessName { get; }
        
        public bool IsSessionActive { get; }
        
        /// <summary>
        /// Stays null unless a subclass assigns it. The start and join subclasses assign it; the
        /// progress subclass does not.
        /// </summary>
        public string ApplicationName { get; protected set; }
    }
}
