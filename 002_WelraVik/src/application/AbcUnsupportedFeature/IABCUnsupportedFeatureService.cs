/*
 * Handles an ABC unsupported-feature event whose parameters arrive as a single string.
 */
namespace WelraVik.application.AbcUnsupportedFeature
{
    public interface IABCUnsupportedFeatureService
    {
        void HandleAbcUnsupportedFeatureEvent(string parameters);
    }
}
