namespace WelraVik.application.FolderPicker.Queries
{
    /// <summary>
    /// Responsible for getting the drive mounting point &lt;drive letter&gt;:\&lt;localized drive name combined with drive label&gt;
    /// </summary>
    public interface IGetDriveMountingPointQuery
    {
        /// <summary>
        /// Maps a path to the mounting point of its drive.
        /// </summary>
        string Get(string path);
    }
}
