/*
 * Lists four Turbo or cloud device types. TurboConnected is zero and therefore the default.
 */
namespace WelraVik.application.AdvancedView.ViewModels
{
    internal enum TurboDeviceType
    {
        TurboConnected,
        TurboDevice,
        CloudConnected,
        CloudDevice
    };
}
