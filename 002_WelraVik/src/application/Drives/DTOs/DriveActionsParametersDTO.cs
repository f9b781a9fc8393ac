/*
 * Six parameter objects, one per drive action, each wrapping the Drive to act on. Every
 * constructor throws ArgumentNullException for a null drive, and the Drive property is get-only,
 * so a built object always holds a non-null drive.
 */
using WelraVik.IPC.Models;

namespace WelraVik.application.Drives.DTOs
{
    /// <summary>
    /// The types have identical shapes but are separate types, so one action's parameters cannot be
    /// passed where another action's parameters are expected.
    /// </summary>
    public class DisableSmartCacheParametersDTO
    {
        public DisableSmartCacheParametersDTO(Drive drive)
        {
            Drive = drive ?? throw new System.ArgumentNullException(nameof(drive));
        }

        public Drive Drive { get; }
    }

    public class ReconnectParametersDTO
    {
        public ReconnectParametersDTO(Drive drive)
        {
            Drive = drive ?? throw new System.ArgumentNullException(nameof(drive));
        }

        public Drive Drive { get;}
    }

    public class ConfigureParametersDTO
    {
        public ConfigureParametersDTO(Drive drive)
        {
            Drive = drive ?? throw new System.ArgumentNullException(nameof(drive));
        }

        public Drive Drive { get; }
    }

    public class ConnectParametersDTO
    {
        public ConnectParametersDTO(Drive drive)
        {
            Drive = drive ?? throw new System.ArgumentNullException(nameof(drive));
        }

        public Drive Drive { get; }
    }

    public class DisconnectParametersDTO
    {
        public DisconnectParametersDTO(Drive drive)
        {
            Drive = drive ?? throw new System.ArgumentNullException(nameof(drive));
        }

        public Drive Drive { get; }
    }

    public class RemoveParametersDTO
    {
        public RemoveParametersDTO(Drive drive)
        {
            Drive = drive ?? throw new System.ArgumentNullException(nameof(drive));
        }

        public Drive Drive { get; }
    }
}
