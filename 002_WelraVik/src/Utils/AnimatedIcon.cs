using System;
using System.Collections.Generic;

namespace WelraVik.Utils
{
    /// <summary>
    /// Serves as the source of icons generated according to the sequence defined in the AnimatedIconsMapPackUri JSON map resource.
    /// Related JSON map and the icon package are to be placed in the Theme/Resources/Images/TrayIcons/Animated directory.
    ///
    /// In order to update the respective color icons, copy corresponding icons into the appropriate directory based on their color and keep their names unchanged.
    ///
    /// In order to update the sequence of icons, update the AnimatedIconsMap.json resource and update the AnimatedIconsMap.json resource sequencing.
    ///
    /// </summary>
    internal class AnimatedIcon : IAnimatedIcon
    {
        private const string AnimatedIconsPackUri = "pack://application:,,,/Theme;component/Resources/Images/TrayIcons/Animated";
        private readonly Dictionary<string, List<string>> _mAnimatedIconMap;
        private readonly Dictionary<string, Counter> _mAnimatedIconCounterMap;
        private static readonly string AnimatedIconsMapPackUri = AnimatedIconsPackUri + "/AnimatedIconsMap.json";
        /// <summary>
        /// Created on first access to Instance; the true flag makes creation thread-safe so the
        /// JSON map loads only once.
        /// </summary>
        private static readonly Lazy<AnimatedIcon> _mLazyInitialization = new Lazy<AnimatedIcon>(() => new AnimatedIcon(), true);

        public static AnimatedIcon Instance { get { return _mLazyInitialization.Value; } }

        private class Counter
        {
            private int _mCurrentIndex;
            private readonly int _mCount;

            /// <summary>
            /// Each read advances and wraps, so with 3 icons it returns 0, 1, 2, 0; a count of zero
            /// makes the modulo throw.
            /// </summary>
            public int Index { get { return (_mCurrentIndex = (_mCurrentIndex + 1) % _mCount); } }

            public Counter(int count)
            {
                // Starts at -1 so the first read of Index yields 0.
                this._mCurrentIndex = -1;
                this._mCount = count;
            }
        }

        private AnimatedIcon()
        {
            // A missing or unreadable map falls back to an empty dictionary, so every key then
            // returns null.
            this._mAnimatedIconMap = JsonUtils.LoadJsonResource<Dictionary<string, List<string>>>(AnimatedIconsMapPackUri) ??
                                  new Dictionary<string, List<string>>();
            _mAnimatedIconCounterMap = new Dictionary<string, Counter>();
            foreach (KeyValuePair<string, List<string>> pair in this._mAnimatedIconMap)
            {
                for (var i = 0; i < pair.Value.Count; i++)
                {
                    // Rewrites the map's lists in place, turning each file name into a full pack
                    // URI under the animated icons folder.
                    pair.Value[i] = AnimatedIconsPackUri + "/" + pair.Value[i];
                }

                this._mAnimatedIconCounterMap[pair.Key] = new Counter(pair.Value.Count);
            }
        }

        /// <summary>
        /// Returns the next icon for the key in a repeating cycle, or null for an unknown key.
        /// </summary>
        public string GetNextAnimatedIcon(string key)
        {
            if (this._mAnimatedIconMap.ContainsKey(key))
            {
                return this._mAnimatedIconMap[key][this._mAnimatedIconCounterMap[key].Index];
            }
            return null;
        }
    }
}
