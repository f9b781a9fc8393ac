/*
 * Wraps one Drive for DriveViewModelFactory and rejects a null drive with an ArgumentNullException
 * at construction.
 */
using System;
using WelraVik.IPC.Models;

namespace WelraVik.application.Settings.Factories
{
    public class DriveViewModelCreationParameters
    {
        public DriveViewModelCreationParameters(Drive drive)
        {
            Drive = drive ?? throw new ArgumentNullException(nameof(drive));
        }

        public Drive Drive { get; }
    }
}
