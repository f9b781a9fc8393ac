/*
 * Carries a folder's short name, full path and permission; the permission defaults to MOD and,
 * unlike the two names, can be reassigned after construction.
 */
using WelraVik.IPC.Models;

namespace WelraVik.application.Common.DTOs
{
    public class DirectoryDTO
    {
        public DirectoryDTO(string name, string fullName, FolderPermission permission = FolderPermission.MOD)
        {
            Name = name;
            FullName = fullName;
            Permission = permission;
        }

        public string Name { get; }

        public string FullName { get; }

        public FolderPermission Permission { get; set; }
    }
}
