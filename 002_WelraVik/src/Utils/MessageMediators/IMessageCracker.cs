/*
 * Turns a JSON message string into an AppMessage. The out modifier makes the interface covariant
 * in AppMessage.
 */
namespace WelraVik.Utils.MessageMediators
{
	public interface IMessageCracker<out AppMessage>  // producer
	{
		AppMessage CrackMessage(string jsonMessage);
	}
}
