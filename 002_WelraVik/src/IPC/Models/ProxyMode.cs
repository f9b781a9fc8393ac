/*
 * Lists proxy modes. Only the values 0 and 3 are named.
 */
namespace WelraVik.IPC.Models
{
	public enum ProxyMode
	{
		Disabled = 0,
		UseSpecifiedData = 3,
	}
}
