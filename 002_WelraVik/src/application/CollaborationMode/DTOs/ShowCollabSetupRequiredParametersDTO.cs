/*
 * Immutable holder for a local file name with path, passed unchanged from constructor to property.
 */
namespace WelraVik.application.CollaborationMode.DTOs
{
    public class ShowCollabSetupRequiredParametersDTO
    {
        public ShowCollabSetupRequiredParametersDTO(string localFileNameWithPath)
        {
            this.LocalFileNameWithPath = localFileNameWithPath;
        }

        public string LocalFileNameWithPath { get; }
    }
}
