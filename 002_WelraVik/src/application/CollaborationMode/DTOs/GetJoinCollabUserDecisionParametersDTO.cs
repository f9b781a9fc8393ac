/*
 * Decision parameters for joining a collaboration. To the base values they add a full name, an
 * email and a self-collab flag. None of the three is checked, so a null name or email is stored as
 * is. The base timeout conversion and the ProcessName check still apply.
 */
namespace WelraVik.application.CollaborationMode.DTOs
{
    public class GetJoinCollabUserDecisionParametersDTO : GetCollabUserDecisionParametersDTO
    {
        public GetJoinCollabUserDecisionParametersDTO(string driveId,
                                                      string localFileNameWithPath,
                                                      string processName,
                                                      string applicationName,
                                                      bool isOfficeStorageAdded,
                                                      int timeoutInSeconds,
                                                      string fullName,
                                                      string email,
                                                      bool isSelfCollab) : base(driveId,
                                                                                localFileNameWithPath,
                                                                                processName,
                                                                                applicationName,
                                                                                isOfficeStorageAdded,
                                                                                timeoutInSeconds)
        {
            // These are assigned after the base constructor has run, so a null or empty process
            // name throws before any of them is stored.
            FullName = fullName;
            Email = email;
            IsSelfCollab = isSelfCollab;
        }

        public string FullName { get; }

        public string Email { get; }

        public bool IsSelfCollab { get; }
    }
}
