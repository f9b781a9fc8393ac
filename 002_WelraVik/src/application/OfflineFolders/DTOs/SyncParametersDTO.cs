/*
 * Carries the local path for a sync operation. Construction throws ArgumentException on a null or
 * empty path, so LocalPath is never empty.
 */
using System;

namespace WelraVik.application.OfflineFolders.DTOs
{
    public class SyncParametersDTO
    {
        public SyncParametersDTO(string localPath)
        {
            if (string.IsNullOrEmpty(localPath))
            {
                throw new ArgumentException($"'{nameof(localPath)}' cannot be null or empty", nameof(localPath));
            }

            LocalPath = localPath;
        }

        public string LocalPath { get; }
    }
}
