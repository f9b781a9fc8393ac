/*
 * Gives an object an identity through a UUID string.
 */
namespace WelraVik.application.WebView.Services
{
    public interface ICacheIdentifiable
    {
        string UUID { get; }
    }
}
