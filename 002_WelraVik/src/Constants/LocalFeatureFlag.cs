namespace WelraVik.Constants
{
    /// <summary>
    /// Constant values for local feature flags. These are feature flags that are used locally, and not sent from an Cysavik cloud. 
    /// </summary>
    public static class LocalFeatureFlag
    {
        /// <summary>
        /// New preview level UI.
        /// </summary>
        public static readonly string PreviewLevelUiMode = "previewLevelUiMode";
    }
}
