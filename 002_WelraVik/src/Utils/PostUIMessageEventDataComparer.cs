using System;
using System.Collections.Generic;
using System.Linq;

namespace WelraVik.Utils
{
    /// <summary>
    /// Two messages are equal when they would show the same: same dialog flag, same title and
    /// message texts with the same parameter values, and the same context.
    /// </summary>
    public class PostUIMessageEventDataComparer : IEqualityComparer<PostUIMessageEventData>
    {
        public bool Equals(PostUIMessageEventData x, PostUIMessageEventData y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.IsDialog == y.IsDialog
                   && MessageIdEquals(x.TitleId, y.TitleId)
                   && MessageIdEquals(x.MessageId, y.MessageId)
                   && DictionaryEquals(x.Context, y.Context);
        }

        public int GetHashCode(PostUIMessageEventData obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Parameters and context are left out: equal messages still get equal hashes.
            return (obj.IsDialog, obj.TitleId?.ResourceName, obj.MessageId?.ResourceName).GetHashCode();
        }

        private static bool MessageIdEquals(MessageId x, MessageId y)
        {
            if (x == null || y == null)
            {
                return x == y;
            }

            return string.Equals(x.ResourceName, y.ResourceName, StringComparison.Ordinal)
                   && DictionaryEquals(x.Parameters, y.Parameters);
        }

        /// <summary>
        /// A null dictionary equals an empty one.
        /// </summary>
        private static bool DictionaryEquals(IDictionary<string, string> x, IDictionary<string, string> y)
        {
            x = x ?? new Dictionary<string, string>();
            y = y ?? new Dictionary<string, string>();
            return x.Count == y.Count
                   && x.All(pair => y.TryGetValue(pair.Key, out string value) && value == pair.Value);
        }
    }
}
