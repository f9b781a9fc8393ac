/*
 * Lists three online progress states. Error is zero and so the default.
 */
namespace WelraVik.Utils
{
	internal enum OnlineProgressState
	{
		Error,
		Active,
		Finished
	}
}
