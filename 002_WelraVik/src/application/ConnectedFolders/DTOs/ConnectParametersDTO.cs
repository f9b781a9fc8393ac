/*
 * Wraps the local path of a folder to connect, rejecting null or empty input so LocalPath is never
 * empty.
 */
using System;

namespace WelraVik.application.ConnectedFolders.DTOs
{
    public class ConnectParametersDTO
    {
        public ConnectParametersDTO(string localPath)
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
