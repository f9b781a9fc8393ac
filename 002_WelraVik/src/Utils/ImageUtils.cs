using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;

using System.Windows.Media;

namespace WelraVik.Utils
{
    class ImageUtils
    {
        /// Loader for the WPF icons from the resource (pack URI)
        public static Icon LoadIconResource(string packUri)
        {
            if (string.IsNullOrEmpty(packUri))
            {
                return null;
            }
            var source = new ImageSourceConverter();
            // Every call converts again and returns a new Icon, which the caller owns.
            return (source.ConvertFromString(packUri) as ImageSource).ToIcon();
        }

        private static readonly ConcurrentDictionary<string, Icon> _iconCache = new ConcurrentDictionary<string, Icon>();

        /// Cached version of the icon resource loader; use for icons that are loaded repeatedly and don't require disposal.
        /// Icons returned from this method must not be disposed.
        public static Icon LoadCachedIconResource(string packUri)
        {
            if (string.IsNullOrEmpty(packUri))
            {
                return null;
            }
            // Under concurrent calls the factory may run more than once for one URI, but one
            // stored Icon is returned to every caller.
            return _iconCache.GetOrAdd(packUri, uri =>
            {
                var source = new ImageSourceConverter();
                return (source.ConvertFromString(uri) as ImageSource).ToIcon();
            });
        }
    }
}
