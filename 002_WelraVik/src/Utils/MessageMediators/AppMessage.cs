/*
 * Defines a two-string app message and its JSON round trip. AppMessageComposer writes a message
 * name and any parameter object as JSON with "Message" and "Parameter" keys, and AppMessageCracker
 * parses that text back into an AppMessage.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.Utils.MessageMediators
{
    public class AppMessage
    {
        public AppMessage(string message, string parameter)
        {
            Message = message;
            Parameter = parameter;
        }

        public string Message { get; }

        public string Parameter { get; }
    }

    public class AppMessageCracker : IMessageCracker<AppMessage>
    {
        public AppMessage CrackMessage(string jsonMessage)
        {
            var crackedMessage = JObject.Parse(jsonMessage);

            // A missing key makes the indexer return null, so ToString throws; an object parameter
            // comes back as its JSON text.
            return new AppMessage(crackedMessage["Message"].ToString(), crackedMessage["Parameter"].ToString());
        }
    }

    public static class AppMessageComposer
    {
        /// <summary>
        /// Writes an app message as AppMessageCracker reads it: both keys always present, a null
        /// parameter written as null.
        /// </summary>
        public static string ComposeMessage(string message, object parameter)
        {
            return JsonConvert.SerializeObject(new { Message = message, Parameter = parameter });
        }
    }
}
