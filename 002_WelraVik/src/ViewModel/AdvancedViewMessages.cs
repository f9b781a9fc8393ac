/*
 * Builds command messages as JSON text of the form {"Cmd": ..., "Parameter": ...} and passes them
 * through one static mediator shared by the Advanced view and its widgets. Each Open, Close, Show
 * and Send helper picks one of the command constants and wraps its arguments in an anonymous
 * object that becomes the Parameter. Receivers call CrackCommandMessage to get the command back,
 * with the Parameter handed over as raw JSON text that they parse themselves.
 */
using WelraVik.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.ViewModel
{
  /// <summary>
  /// Messages from the Advanced view to for example the Widget or between tabs
  /// </summary>
    internal class AdvancedViewMessages
    {
        /// <summary>
        /// The protected constructor keeps the class from being created from outside; every member
        /// is static.
        /// </summary>
        protected AdvancedViewMessages() { }

        public const string WidgetMessageBox = "WidgetMessageBox";
        public const string WidgetCloseMessageBox = "CloseWidgetMessageBox";
        public const string WidgetMessageResponse = "WidgetMessageResponse";
        public const string WidgetActionMessage = "WidgetActionMessage";
        public const string WidgetErrorMessage = "WidgetErrorMessage";
        public const string WidgetWarningMessage = "WidgetWarningMessage";

        /** mediator **/

        public static readonly UCMessageMediator Mediator = new UCMessageMediator();

        /** widget **/

        public static void SendCommandMessage(string command, object parameter)
        {
            // Example: SendCommandMessage("WidgetErrorMessage", new { Message = "x" }) sends
            // {"Cmd":"WidgetErrorMessage","Parameter":{"Message":"x"}}.
            Mediator.Send(JsonConvert.SerializeObject(new { Cmd = command, Parameter = parameter }));
        }

        /// <summary>
        /// Returns the Cmd value and gives back Parameter re-serialized as JSON text, so a nested
        /// object arrives as a string that callers parse again with JObject.Parse.
        /// </summary>
        public static string CrackCommandMessage(string json, out string parameter)
        {
            var json2 = JObject.Parse(json);
            parameter = json2["Parameter"].ToString();
            return json2["Cmd"].ToString();
        }

        public static void OpenWidgetMessageBox(string sender, string message, 
            string title = null, string action = null, bool? cancel = null, string checkbox = null, string cancelText = null)
        {
            // Optional arguments left null are still written into the parameter object, as JSON
            // nulls.
            SendCommandMessage(WidgetMessageBox, new { Sender = sender, Message = message, Title = title, Action = action, Cancel = cancel, Checkbox = checkbox, CancelText = cancelText });
        }

        public static void CloseWidgetMessageBox()
        {
            SendCommandMessage(WidgetCloseMessageBox, null);
        }

        public static void SendWidgetMessageResponse(string sender, string action, bool? checkbox = null)
        {
            SendCommandMessage(WidgetMessageResponse, new { Sender = sender, Action = action, Checkbox = checkbox });
        }

        public static void ShowWidgetActionMessage(string message)
        {
            SendCommandMessage(WidgetActionMessage, new { Message = message });
        }

        public static void ShowWidgetErrorMessage(string message)
        {
            SendCommandMessage(WidgetErrorMessage, new { Message = message });
        }

        public static void ShowWidgetWarningMessage(string message)
        {
            SendCommandMessage(WidgetWarningMessage, new { Message = message });
        }
    }
}
