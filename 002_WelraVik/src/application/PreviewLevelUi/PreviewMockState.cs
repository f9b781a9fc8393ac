/*
 * Two states with explicit values; Loaded is 0, the default when unset.
 */
namespace WelraVik.application.PreviewLevelUi
{
    internal enum PreviewMockState
    {
        Loaded = 0,
        NotSynced = 1
    }
}
