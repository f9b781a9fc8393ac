/*
 * Parameter type with no properties, built by a constructor that takes no arguments.
 */
namespace WelraVik.application.OfflineFolders.Factories
{
    public class OfflineFolderFacadeCreationParameters
    {
        public OfflineFolderFacadeCreationParameters()
        {
        }
    }
}
