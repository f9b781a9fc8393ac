/*
 * Reads a WELNOVELVersion synchronously, without a Result wrapper.
 */
namespace WelraVik.Registry.Queries
{
	public interface IGetEDVersionQuery
	{
		WELNOVELVersion Get();
	}
}
