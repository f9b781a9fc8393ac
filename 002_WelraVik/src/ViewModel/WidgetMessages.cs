using System;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.Utils.MessageMediators;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.ViewModel
{
    /// <summary>
    /// Messages to the widget and the main window (action, error and warning messages, the
    /// contact-support overlay), in the envelope {"Cmd": command, "Parameter": parameter}.
    /// </summary>
    public static class WidgetMessages
    {
        public static readonly IMessageMediator Mediator = new UCMessageMediator();

        public static void SendCommandMessage(string command, object parameter)
        {
            Mediator.Send(JsonConvert.SerializeObject(new { Cmd = command, Parameter = parameter }));
        }

        /// <summary>
        /// Returns the command; parameter gets the payload as JSON text ("" for null).
        /// </summary>
        public static string CrackCommandMessage(string json, out string parameter)
        {
            var message = JObject.Parse(json);
            parameter = message["Parameter"].ToString();
            return message["Cmd"].ToString();
        }

        /// <summary>
        /// Shows the action, error and warning messages as the short action messages the widget
        /// and the main window share; invoke runs each on the UI thread.
        /// </summary>
        public static void ShowAsActionMessages(IShowActionMessageCommand actionMessages, Action<Action> invoke)
        {
            Mediator.MessageReceived += json =>
            {
                ActionMessageType type;
                switch (CrackCommandMessage(json, out var parameter))
                {
                    case "WidgetActionMessage":
                        type = ActionMessageType.Info;
                        break;
                    case "WidgetErrorMessage":
                        type = ActionMessageType.Error;
                        break;
                    case "WidgetWarningMessage":
                        type = ActionMessageType.Warning;
                        break;
                    default:
                        return;
                }

                var message = (string)JObject.Parse(parameter)["Message"];
                invoke(() => actionMessages.Show(message, type));
            };
        }

        public static void ShowWidgetActionMessage(string message)
        {
            SendCommandMessage("WidgetActionMessage", new { Message = message });
        }

        public static void ShowWidgetErrorMessage(string message)
        {
            SendCommandMessage("WidgetErrorMessage", new { Message = message });
        }

        public static void ShowWidgetWarningMessage(string message)
        {
            SendCommandMessage("WidgetWarningMessage", new { Message = message });
        }
    }
}
