using System.Collections.Generic;

namespace WelraVik.Utils
{
    /// <summary>
    /// A message for the user: shown as a dialog or as a notification, and merged with similar
    /// messages as Aggregation says. Context carries data the poster acts on (e.g. a drive id
    /// and path), not text to show.
    /// </summary>
    public class PostUIMessageEventData
    {
        public MessageId MessageId { get; set; }

        public MessageId TitleId { get; set; }

        public bool IsDialog { get; set; }

        public UIMessageAggregation Aggregation { get; set; }

        public Dictionary<string, string> Context { get; set; }
    }
}
