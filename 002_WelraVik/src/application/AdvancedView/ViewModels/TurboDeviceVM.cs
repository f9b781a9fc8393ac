using System;
using System.Windows.Input;
using Common;
using WelraVik.Properties;

namespace WelraVik.application.AdvancedView.ViewModels
{
    /// <summary>
    /// One row of the turbo device list: a turbo device or the drive's cloud connection. The row's
    /// buttons raise ExecuteTurboDeviceCommand with "Connect" or "CopyHostName". Two rows are equal
    /// when all their shown values are.
    /// </summary>
    internal class TurboDeviceVM : ObservableObject
    {
        private TurboConnectStatus _mConnectStatus;
        private ICommand _mTurboDeviceCommand;

        public event Action<string, TurboDeviceVM> ExecuteTurboDeviceCommand;

        public bool IsTurboDevice { get; set; }

        public bool IsCloudDevice => !IsTurboDevice;

        public string DeviceName { get; set; }

        public string HostName { get; set; }

        /// <summary>
        /// TimeSpan.MaxValue when the device has no latency.
        /// </summary>
        public TimeSpan Latency { get; set; }

        public TurboConnectStatus ConnectStatus
        {
            get => _mConnectStatus;
            set
            {
                _mConnectStatus = value;
                OnPropertiesChanged(nameof(ConnectStatus), nameof(DeviceType), nameof(StatusText), nameof(StatusToolTip));
            }
        }

        public TurboDeviceType DeviceType
        {
            get
            {
                var connected = ConnectStatus == TurboConnectStatus.Connected;
                if (IsTurboDevice)
                {
                    return connected ? TurboDeviceType.TurboConnected : TurboDeviceType.TurboDevice;
                }

                return connected ? TurboDeviceType.CloudConnected : TurboDeviceType.CloudDevice;
            }
        }

        public string DisplayName => IsCloudDevice ? Resources.TurboAdvancedViewCloudConnection_Text : DeviceName;

        public string LatencyText => Latency == TimeSpan.MaxValue
            ? Resources.TurboAdvancedViewNA_Text
            : string.Format(Resources.TurboAdvancedViewLatencyMs_Text, (long)Latency.TotalMilliseconds);

        public string StatusText
        {
            get
            {
                switch (ConnectStatus)
                {
                    case TurboConnectStatus.Connected:
                        return Resources.TurboAdvancedViewConnectedStatus_Text;
                    case TurboConnectStatus.Available:
                        return Resources.TurboAdvancedViewAvailableStatus_Text;
                    case TurboConnectStatus.Unhealthy:
                        return Resources.TurboAdvancedViewUnhealthyStatus_Text;
                    case TurboConnectStatus.Unreachable:
                        return Resources.TurboAdvancedViewUnreachableStatus_Text;
                    case TurboConnectStatus.Connecting:
                        return Resources.TurboAdvancedViewConnectingStatus_Text;
                    case TurboConnectStatus.ConnectFailed:
                        return Resources.TurboAdvancedViewConnectFailedStatus_Text;
                    case TurboConnectStatus.Offline:
                        return Resources.TurboAdvancedViewOffline_Text;
                    case TurboConnectStatus.NotSupported:
                        return Resources.TurboAdvancedViewUnsupportedStatus_Text;
                    default:
                        return Resources.TurboAdvancedViewDeviceNotAvailable_Text;
                }
            }
        }

        public string StatusToolTip
        {
            get
            {
                switch (ConnectStatus)
                {
                    case TurboConnectStatus.Connected:
                        return Resources.TurboAdvancedViewConnectedStatusToolTip_Text;
                    case TurboConnectStatus.Available:
                        return Resources.TurboAdvancedViewAvailableStatusToolTip_Text;
                    case TurboConnectStatus.Unhealthy:
                        return Resources.TurboAdvancedViewUnhealthyStatusToolTip_Text;
                    case TurboConnectStatus.Unreachable:
                        return Resources.TurboAdvancedViewUnreachableStatusToolTip_Text;
                    case TurboConnectStatus.NotSupported:
                        return Resources.TurboAdvancedViewUnsupportedStatusToolTip_Text;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The command parameter names the action: "Connect" or "CopyHostName".
        /// </summary>
        public ICommand TurboDeviceCommand => _mTurboDeviceCommand ??= new RelayCommand(_ => true, command => ExecuteTurboDeviceCommand?.Invoke((string)command, this));

        public override bool Equals(object obj)
        {
            return obj is TurboDeviceVM other
                && IsTurboDevice == other.IsTurboDevice
                && DeviceName == other.DeviceName
                && HostName == other.HostName
                && ConnectStatus == other.ConnectStatus
                && Latency == other.Latency;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (DeviceName?.GetHashCode() ?? 0) * 397;
                hashCode = (hashCode ^ (HostName?.GetHashCode() ?? 0)) * 397;
                hashCode = (hashCode ^ (int)ConnectStatus) * 397;
                return (hashCode ^ Latency.GetHashCode()) ^ (IsTurboDevice ? 1 : 0);
            }
        }
    }
}
