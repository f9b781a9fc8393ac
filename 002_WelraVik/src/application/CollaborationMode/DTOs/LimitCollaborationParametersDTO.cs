/*
 * Abstract base for limitation parameters: a limitation type plus session, context-menu and
 * self-collab flags for a remote file on a drive. The drive ID and remote file name are checked
 * here. ProcessName checks the process name and lower-cases it. The other values are stored as
 * given.
 */
using System;
using WelraVik.IPC.Models.CollaborationMode.Limitations;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public abstract class LimitCollaborationParametersDTO
    {
        protected LimitCollaborationParametersDTO(string driveId, string remoteFileName, string processName, bool isSessionActive, LimitationType limitationType, bool isFromContextMenu, bool isSelfCollab)
        {
            if (string.IsNullOrEmpty(driveId))
            {
                throw new ArgumentException($"'{nameof(driveId)}' cannot be null or empty", nameof(driveId));
            }

            if (string.IsNullOrEmpty(remoteFileName))
            {
                throw new ArgumentException($"'{nameof(remoteFileName)}' cannot be null or empty", nameof(remoteFileName));
            }

            DriveId = driveId;
            RemoteFileName = remoteFileName;
            ProcessName = new ProcessName(processName);
            IsSessionActive = isSessionActive;
            LimitationType = limitationType;
            IsFromContextMenu = isFromContextMenu;
            IsSelfCollab = isSelfCollab;
        }

        /// <summary>
        /// All seven properties are get-only, so subclasses carry extra data in their own
        /// properties.
        /// </summary>
        public string DriveId { get; }
        public string RemoteFileName { get; }
        public ProcessName ProcessName { get; }
        /// <summary>
        /// This value and the three after it match the fields of
        /// LimitationHandlerProviderParametersDTO, which carries them without the file details.
        /// </summary>
        public bool IsSessionActive { get; }
        public LimitationType LimitationType { get; }
        public bool IsFromContextMenu { get; }
        public bool IsSelfCollab { get; }
    }
}
