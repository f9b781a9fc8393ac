/*
 * Six modes with explicit values; Preview is 0, the default when unset.
 */
namespace WelraVik.application.PreviewLevelUi
{
    internal enum PreviewLevelUiMode
    {
        Preview = 0,
        Ai = 1,
        Tags = 2,
        Comments = 3,
        FolderInsights = 4,
        Recommendations = 5
    }
}
