using System.Collections.Generic;

namespace WelraVik.Utils
{
    /// <summary>
    /// A text of Properties.Resources by name, with the values for its named placeholders
    /// ("{count}" is filled from Parameters["count"]).
    /// </summary>
    public class MessageId
    {
        public string ResourceName { get; set; }

        public Dictionary<string, string> Parameters { get; set; }
    }
}
