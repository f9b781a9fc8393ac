/*
 * Wraps the list of offline folders for an operation and rejects a null or empty list at
 * construction.
 */
using System;
using System.Collections.Generic;

namespace WelraVik.application.OfflineFolders.DTOs
{
    public class OfflineFoldersParametersDTO
    {
        public OfflineFoldersParametersDTO(List<OfflineFolder> folders)
        {
            if (folders == null || folders.Count < 1)
            {
                throw new ArgumentException($"'{nameof(folders)}' cannot be null or empty", nameof(folders));
            }

            // The list is stored by reference, so later changes made by the caller show through
            // Folders.
            Folders = folders;
        }

        public List<OfflineFolder> Folders { get; }
    }
}
