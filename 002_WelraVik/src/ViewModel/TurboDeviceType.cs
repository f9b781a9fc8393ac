/*
 * Four kinds, Turbo or Cloud, each either connected or device.
 */
namespace WelraVik.ViewModel
{
    enum TurboDeviceType
    {
        TurboConnected,
        TurboDevice,
        CloudConnected,
        CloudDevice
    }
}
