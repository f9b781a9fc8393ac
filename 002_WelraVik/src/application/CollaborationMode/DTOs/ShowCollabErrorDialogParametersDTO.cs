/*
 * Immutable bundle of an error dialog type with a drive ID, local and remote paths, a lock owner's
 * name and email, and limitation data. Nothing is validated, so any reference value may be null.
 */
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.IPC.Models.CollaborationMode.Limitations;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class ShowCollabErrorDialogParametersDTO
    {
        /// <summary>
        /// The argument order differs from the property order: driveID comes second, ahead of both
        /// paths.
        /// </summary>
        public ShowCollabErrorDialogParametersDTO(CollabErrorDialogType errorType, string driveID, string localFileNameWithPath, string remotePath, string lockOwnerName, string lockOwnerEmail, LimitationData limitationData)
        {
            ErrorType = errorType;
            DriveID = driveID;
            LocalFileNameWithPath = localFileNameWithPath;
            RemotePath = remotePath;
            LockOwnerName = lockOwnerName;
            LockOwnerEmail = lockOwnerEmail;
            LimitationData = limitationData;
        }

        public CollabErrorDialogType ErrorType { get; }
        
        public string LocalFileNameWithPath { get; }
        
        public string RemotePath { get; }
        
        public string DriveID { get; }
        
        public string LockOwnerName { get; }
        
        public string LockOwnerEmail { get; }

        public LimitationData LimitationData { get; }
    }
}
