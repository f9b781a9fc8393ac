/*
 * Shows a message text with a type of info, warning or error, and returns nothing.
 */
using WelraVik.application.ActionMessages.Model;
using FluentResults;

namespace WelraVik.application.ActionMessages.Commands
{
	public interface IShowActionMessageCommand
	{
		void Show(string message, ActionMessageType actionMessageType);
	}
}
