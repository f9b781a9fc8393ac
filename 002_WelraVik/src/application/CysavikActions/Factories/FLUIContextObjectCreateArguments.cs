/*
 * Plain settable holder for a drive ID, encoded access token, path and folder flag; IsFolder
 * starts false.
 */
namespace WelraVik.application.CysavikActions.Factories
{
    public class FLUIContextObjectCreateArguments
    {
        public string DriveID { get; set; }

        public string EncodedAccessToken { get; set; }

        public bool IsFolder { get; set; } = false;

        public string Path { get; set; }
    }
}
