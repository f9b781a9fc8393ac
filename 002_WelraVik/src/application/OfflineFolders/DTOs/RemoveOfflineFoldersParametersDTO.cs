/*
 * Carries the folders to unsubscribe, throwing ArgumentException when the list is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelraVik.application.OfflineFolders.DTOs
{
    public class RemoveOfflineFoldersParametersDTO
    {

        public RemoveOfflineFoldersParametersDTO(List<UnsubscribeFolder> folders) 
        {
            if(folders == null || folders.Count < 1)
            {
                throw new ArgumentException("'folders' cannot be null or empty", nameof(folders));
            }
            else
            {
                Folders = folders;
            }
        }
        /// <summary>
        /// Holds the caller's list instance itself, so later changes to that list show here.
        /// </summary>
        public List<UnsubscribeFolder> Folders { get; }
    }
}
