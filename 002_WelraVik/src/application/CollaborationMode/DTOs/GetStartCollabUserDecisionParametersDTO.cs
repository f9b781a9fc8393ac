/*
 * Concrete decision parameters for starting a collaboration. They add nothing and pass all six
 * arguments to the base, including the seconds for the timeout.
 */
namespace WelraVik.application.CollaborationMode.DTOs
{
    public class GetStartCollabUserDecisionParametersDTO : GetCollabUserDecisionParametersDTO
    {
        public GetStartCollabUserDecisionParametersDTO(string driveId, string localFileNameWithPath, string processName, string applicationName, bool isOfficeStorageAdded, int timeoutInSeconds) : base(driveId, localFileNameWithPath, processName, applicationName, isOfficeStorageAdded, timeoutInSeconds)
        {
        }
    }
}
