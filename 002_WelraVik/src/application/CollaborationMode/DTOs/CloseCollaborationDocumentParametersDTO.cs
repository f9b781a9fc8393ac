/*
 * Holds the drive ID, remote file path and process name used to close a collaboration document.
 * The fields are public and mutable, and the constructor checks none of them.
 */
namespace WelraVik.application.CollaborationMode.DTOs
{
    public class CloseCollaborationDocumentParametersDTO
    {
        public string DriveID;
        public string RemoteFileNamePath;
        public string ProcessName;

        public CloseCollaborationDocumentParametersDTO(string driveID, string remoteFileNamePath, string processName)
        {
            DriveID = driveID;
            RemoteFileNamePath = remoteFileNamePath;
            ProcessName = processName;
        }
    }
}
