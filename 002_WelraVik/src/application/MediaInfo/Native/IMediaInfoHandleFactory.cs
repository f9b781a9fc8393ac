/*
 * Creates a handle; handles are IDisposable, so whoever receives one should dispose it.
 */
namespace WelraVik.application.MediaInfo.Native
{
    public interface IMediaInfoHandleFactory
    {
        IMediaInfoHandle Create();
    }
}
