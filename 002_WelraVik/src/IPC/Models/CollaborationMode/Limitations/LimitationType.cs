/*
 * Lists the kinds of collaboration limitation. LackOfLimitations comes first, so it is the zero
 * default.
 */
namespace WelraVik.IPC.Models.CollaborationMode.Limitations
{
	public enum LimitationType
	{
		LackOfLimitations,
		SizeKB,
		NoNetwork,
		IntegrationNotAvailable,
	}
}
