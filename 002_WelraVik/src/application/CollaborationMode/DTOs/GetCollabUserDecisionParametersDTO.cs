/*
 * Abstract base for the values used to ask the user to decide on starting or joining a
 * collaboration. It validates nothing itself. ProcessName still throws when processName is null or
 * empty.
 */
using System;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public abstract class GetCollabUserDecisionParametersDTO
    {
        protected GetCollabUserDecisionParametersDTO(string driveId, string localFileNameWithPath, string processName, string applicationName, bool isOfficeStorageAdded, int timeoutInSeconds)
        {
            DriveId = driveId;
            LocalFileNameWithPath = localFileNameWithPath;
            ProcessName = new ProcessName(processName);
            ApplicationName = applicationName;
            IsOfficeStorageAdded = isOfficeStorageAdded;
            // Seconds become a TimeSpan, so 30 gives 00:00:30. Zero and negative values are
            // accepted as they are.
            Timeout = TimeSpan.FromSeconds(timeoutInSeconds);
        }

        public string DriveId { get;}

        public string LocalFileNameWithPath { get; }

        public ProcessName ProcessName { get; }

        public string ApplicationName { get; }

        public bool IsOfficeStorageAdded { get; }

        public TimeSpan Timeout { get; }
    }
}
