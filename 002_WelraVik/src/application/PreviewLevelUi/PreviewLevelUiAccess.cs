/*
 * Three levels with explicit values; Disabled is 0, the default when unset.
 */
namespace WelraVik.application.PreviewLevelUi
{
    internal enum PreviewLevelUiAccess
    {
        Disabled = 0,
        Enabled = 1,
        Extended = 2
    }
}
