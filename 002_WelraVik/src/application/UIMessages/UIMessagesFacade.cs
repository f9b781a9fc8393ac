/*
 * Routes UI messages to posters, first throttling them per aggregation key according to each
 * message's aggregation mode. Post either shows a message at once or files it in one of four keyed
 * stores, each paired with a one-shot System.Timers timer per key. Arrivals under a live key
 * restart that key's timer, and its Elapsed handler later flushes or forgets the key under the
 * same lock. Show picks a poster registered for the message's dialog flag and resource name,
 * falling back to the default dialog or toast poster.
 */
using WelraVik.Utils;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace WelraVik.application.UIMessages
{
    public class
        UIMessagesFacade : IUIMessagesFacade
    {
        #region Private Members

        /// <summary>
        /// A distinct batch of this size or more is collapsed by Aggregate into one message.
        /// Batches of four or fewer are each shown.
        /// </summary>
        private readonly int AGGREGATION_LIMIT = 5;
        /// <summary>
        /// Quiet period for AGGREGATE and NEWEST_ONLY keys. Each arrival restarts it, so a key
        /// flushes one second after its last message.
        /// </summary>
        private readonly int MILLISECONDS_WAIT_FOR_MESSAGES = 1000;
        /// <summary>
        /// Quiet period for DISTINCT_ONLY_LONG_WAIT keys before the record of already shown
        /// messages is dropped.
        /// </summary>
        private readonly int MILLISECONDS_LONG_WAIT_FOR_MESSAGES = 20000;
        /// <summary>
        /// Quiet period after which FIRST_ONLY and DISTINCT_ONLY keys are forgotten, so the next
        /// message under the key shows at once again.
        /// </summary>
        private readonly int MILLISECONDS_WAIT_FOR_FIRST_OR_DISTINCT_MESSAGES = 3000;
        private readonly IMessagePoster _mDefaultToastNotificationPoster;
        private readonly IMessagePoster _mDefaultDialogMessagePoster;
        /// <summary>
        /// Looked up by MessageType, which compares both its fields through default struct
        /// equality.
        /// </summary>
        private readonly IDictionary<MessageType, IMessagePoster> _mSpecificPosters;
        private readonly ILogger _mLogger;

        #endregion

        #region Private fields

        /// <summary>
        /// For each mode, the store and its timer dictionary gain and lose a key together under the
        /// store's lock. A key present in one is therefore present in the other.
        /// </summary>
        private Dictionary<string, List<PostUIMessageEventData>> _mMessageAggregate =
            new Dictionary<string, List<PostUIMessageEventData>>();
        private Dictionary<string, PostUIMessageEventData> _mMessageNewestOnly =
            new Dictionary<string, PostUIMessageEventData>();
        private Dictionary<string, List<PostUIMessageEventData>> _mMessageDistinctOnly =
            new Dictionary<string, List<PostUIMessageEventData>>();
        /// <summary>
        /// Holds only keys whose first message has been shown and whose quiet period is still
        /// running.
        /// </summary>
        private List<String> _mMessageFirstOnly = new List<string>();
        private Dictionary<string, Timer> _mMessageAggregateTimers = new Dictionary<string, Timer>();
        private Dictionary<string, Timer> _mMessageNewestOnlyTimers = new Dictionary<string, Timer>();
        private Dictionary<string, Timer> _mMessageFirstOnlyTimers = new Dictionary<string, Timer>();
        private Dictionary<string, Timer> _mMessageDistinctOnlyTimers = new Dictionary<string, Timer>();

        #endregion
        #region Constructor & Destructor & Dispose

        public UIMessagesFacade(IMessagePoster defaultToastNotificationPoster,
            IMessagePoster defaultDialogMessagePoster,
            IDictionary<MessageType, IMessagePoster> specificPosters)
        {
            _mDefaultToastNotificationPoster = defaultToastNotificationPoster;
            _mDefaultDialogMessagePoster = defaultDialogMessagePoster;
            _mSpecificPosters = specificPosters;
            _mLogger = LogHelper.GetLogger("UIMessagesFacade");
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a completed task at once. Held-back messages are shown later from timer threads,
        /// and tasks returned by Show are not awaited here.
        /// </summary>
        public Task
            Post(PostUIMessageEventData postUIMessageEventData)
        {
            var key = PostUIMessageHelper.GetAggregationKey(postUIMessageEventData);
            switch (postUIMessageEventData.Aggregation)
            {
                case UIMessageAggregation.NO_AGGREGATION:
                    Show(postUIMessageEventData);
                    break;
                case UIMessageAggregation.AGGREGATE:
                    // Example: three messages under one key arriving 400 ms apart are all kept.
                    // The timer restarts on each and fires 1000 ms after the third, and then the
                    // batch goes through Aggregate.
                    lock (_mMessageAggregate)
                    {
                        if (_mMessageAggregate.ContainsKey(key))
                        {
                            _mMessageAggregate[key].Add(postUIMessageEventData);
                            // Stop followed by Start restarts the full interval instead of
                            // continuing the elapsed time.
                            _mMessageAggregateTimers[key].Stop();
                            _mMessageAggregateTimers[key].Start();
                        }
                        else
                        {
                            _mMessageAggregate.Add(key, new List<PostUIMessageEventData> {postUIMessageEventData});
                            // AutoReset false makes the timer fire once, and Enabled true starts
                            // it immediately.
                            var timer = new Timer
                            {
                                Interval = MILLISECONDS_WAIT_FOR_MESSAGES,
                                AutoReset = false,
                                Enabled = true
                            };
                            // Elapsed runs on a thread-pool thread, which is why every handler
                            // retakes the same lock before touching the dictionaries.
                            timer.Elapsed +=
                                (a, _) => { ShowAggregatedNotification(key); };
                            _mMessageAggregateTimers.Add(key, timer);
                        }
                    }

                    break;
                case UIMessageAggregation.NEWEST_ONLY:
                    lock (_mMessageNewestOnly)
                    {
                        if (_mMessageNewestOnly.ContainsKey(key))
                        {
                            _mMessageNewestOnlyTimers[key].Stop();
                            _mMessageNewestOnlyTimers[key].Start();
                        }
                        else
                        {
                            var timer = new Timer
                            {
                                Interval = MILLISECONDS_WAIT_FOR_MESSAGES,
                                AutoReset = false,
                                Enabled = true
                            };
                            timer.Elapsed +=
                                (a, _) => { ShowNewestOnlyNotification(key); };
                            _mMessageNewestOnlyTimers.Add(key, timer);
                        }
                        // Each arrival overwrites the stored message, so only the last one before
                        // the quiet second ends is shown.
                        _mMessageNewestOnly[key] = postUIMessageEventData;
                    }
                    break;
                case UIMessageAggregation.FIRST_ONLY:
                    lock (_mMessageFirstOnly)
                    {
                        // The first message under a key shows immediately. Repeats arriving within
                        // 3000 ms of the previous one are dropped and only extend the window.
                        if (!_mMessageFirstOnly.Contains(key))
                        {
                            Show(postUIMessageEventData);
                            _mMessageFirstOnly.Add(key);
                            var timer = new Timer
                            {
                                Interval = MILLISECONDS_WAIT_FOR_FIRST_OR_DISTINCT_MESSAGES,
                                AutoReset = false,
                                Enabled = true
                            };
                            timer.Elapsed +=
                                (a, _) => { ResetFirstOnlyNotification(key); };
                            _mMessageFirstOnlyTimers.Add(key, timer);
                        }
                        else
                        {
                            _mMessageFirstOnlyTimers[key].Stop();
                            _mMessageFirstOnlyTimers[key].Start();
                        }
                    }

                    break;
                case UIMessageAggregation.DISTINCT_ONLY:
                    // The false flag selects the 3000 ms period; the long-wait case below selects
                    // 20000 ms.
                    ShowDistinctNotification(postUIMessageEventData, key, false);
                    break;
                case UIMessageAggregation.DISTINCT_ONLY_LONG_WAIT:
                    ShowDistinctNotification(postUIMessageEventData, key, true);
                    break;
            }

            return Task.CompletedTask;
        }


        /// <summary>
        /// Runs on the timer thread once a FIRST_ONLY key has been quiet for the full interval.
        /// Removing the key lets its next message show, and the spent timer is disposed with it.
        /// </summary>
        private void
            ResetFirstOnlyNotification(string key)
        {
            lock (_mMessageFirstOnly)
            {
                _mMessageFirstOnly.Remove(key);
                _mMessageFirstOnlyTimers[key].Dispose();
                _mMessageFirstOnlyTimers.Remove(key);
            }
        }

        /// <summary>
        /// Shows a message unless an equal one, by PostUIMessageEventDataComparer, was already
        /// shown under this key since the key was created. Shown and suppressed arrivals both
        /// restart the key's quiet period.
        /// </summary>
        private void
            ShowDistinctNotification(PostUIMessageEventData postUIMessageEventData, string key, bool longWait)
        {
            lock (_mMessageDistinctOnly)
            {
                if (_mMessageDistinctOnly.ContainsKey(key))
                {
                    // Stopping before the check and starting after it restarts the interval chosen
                    // when the key was created. A different longWait flag on a later message does
                    // not change that interval.
                    _mMessageDistinctOnlyTimers[key].Stop();
                    if (!_mMessageDistinctOnly[key].Contains(postUIMessageEventData,
                        new PostUIMessageEventDataComparer()))
                    {
                        _mMessageDistinctOnly[key].Add(postUIMessageEventData);
                        Show(postUIMessageEventData);
                    }
                    _mMessageDistinctOnlyTimers[key].Start();
                }
                else
                {
                    Show(postUIMessageEventData);
                    _mMessageDistinctOnly.Add(key, new List<PostUIMessageEventData> {postUIMessageEventData});
                    // Example: a DISTINCT_ONLY_LONG_WAIT message keeps its key for 20000 ms after
                    // the last arrival, against 3000 ms for DISTINCT_ONLY.
                    var interval = longWait
                        ? MILLISECONDS_LONG_WAIT_FOR_MESSAGES
                        : MILLISECONDS_WAIT_FOR_FIRST_OR_DISTINCT_MESSAGES;
                    var timer = new Timer
                    {
                        Interval = interval,
                        AutoReset = false,
                        Enabled = true
                    };
                    timer.Elapsed +=
                        (a, _) => { ResetDistinctOnlyNotification(key); };
                    _mMessageDistinctOnlyTimers.Add(key, timer);
                }
            }
        }

        /// <summary>
        /// Fires when an AGGREGATE key has been quiet. It shows the reduced batch and drops the
        /// key, so the next message starts a new batch and timer.
        /// </summary>
        private void
            ShowAggregatedNotification(string key)
        {
            lock (_mMessageAggregate)
            {
                // Show is called while the lock is held, so concurrent AGGREGATE posts wait until
                // the whole batch has been handed to posters.
                var sublist = Aggregate(_mMessageAggregate[key].AsEnumerable());
                foreach (var item in sublist)
                {
                    Show(item);
                }
                _mMessageAggregate.Remove(key);
                _mMessageAggregateTimers[key].Dispose();
                _mMessageAggregateTimers.Remove(key);
            }
        }

        /// <summary>
        /// Shows the last stored message for a NEWEST_ONLY key, then clears the key and disposes
        /// its timer.
        /// </summary>
        private void
            ShowNewestOnlyNotification(string key)
        {
            lock (_mMessageNewestOnly)
            {
                Show(_mMessageNewestOnly[key]);
                _mMessageNewestOnly.Remove(key);
                _mMessageNewestOnlyTimers[key].Dispose();
                _mMessageNewestOnlyTimers.Remove(key);
            }
        }

        /// <summary>
        /// Forgets which messages were shown under the key, so any of them can show again.
        /// </summary>
        private void
            ResetDistinctOnlyNotification(string key)
        {
            lock (_mMessageDistinctOnly)
            {
                _mMessageDistinctOnly.Remove(key);
                _mMessageDistinctOnlyTimers[key].Dispose();
                _mMessageDistinctOnlyTimers.Remove(key);
            }
        }

        public Task
            Show(PostUIMessageEventData postUIMessageEventData)
        {
            // Both guards return a completed task without posting. The resource-name guard also
            // keeps null away from the MessageType constructor, which would throw.
            if (postUIMessageEventData.MessageId == null)
            {
                _mLogger.Error("MessageId cannot be null in PostUIMessageEventData. The notification was not shown.");
                return Task.CompletedTask;
            }

            if (String.IsNullOrEmpty(postUIMessageEventData.MessageId.ResourceName))
            {
                _mLogger.Error(
                    "ResourceName cannot be null or empty in MessageId in PostUIMessageEventData. The notification was not shown.");
                return Task.CompletedTask;
            }

            var isDialog = postUIMessageEventData.IsDialog;
            // Pairing the dialog flag with the resource name lets one resource map to different
            // posters as a dialog and as a toast.
            var messageKey = new MessageType(isDialog, postUIMessageEventData.MessageId.ResourceName);

            if (_mSpecificPosters.TryGetValue(messageKey, out var poster))
            {
                return poster.Post(postUIMessageEventData);
            }

            // With no specific poster registered, IsDialog alone chooses between the two defaults.
            return isDialog
                ? _mDefaultDialogMessagePoster.Post(postUIMessageEventData)
                : _mDefaultToastNotificationPoster.Post(postUIMessageEventData);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Removes duplicates, then returns the batch unchanged when it is under the limit.
        /// Otherwise it returns only the first message, with its title replaced when a mapping
        /// exists. Example: seven messages containing two duplicates leave five distinct ones,
        /// which meets the limit of 5. The first message then gets a count title with count "5" and
        /// is the only one shown.
        /// </summary>
        private IEnumerable<PostUIMessageEventData> Aggregate(IEnumerable<PostUIMessageEventData> messageList)
        {
            // Distinct is lazy and keeps first occurrences, so each First() call and the final
            // Take(1) yield the same object, carrying the title change.
            messageList = messageList.Distinct(new PostUIMessageEventDataComparer());
            var listCount = messageList.Count();

            if (listCount < AGGREGATION_LIMIT)
            {
                return messageList;
            }

            if (PostUIMessageHelper.NormalToAggregateCountTitle
                .ContainsKey(messageList.First().TitleId.ResourceName))
            {
                messageList.First().TitleId = new MessageId
                {
                    ResourceName =
                    PostUIMessageHelper.NormalToAggregateCountTitle[messageList.First().TitleId.ResourceName],
                    Parameters = new Dictionary<string, string>
                        {{"count", string.Format("{0}", listCount)}}
                };
            }

            // This lookup uses the title as left by the count step, so it sees the count title's
            // resource name whenever that mapping applied.
            if (PostUIMessageHelper.NormalToAggregateSpecialTitle
                .ContainsKey(messageList.First().TitleId.ResourceName))
            {
                messageList.First().TitleId = new MessageId
                {
                    ResourceName =
                    PostUIMessageHelper.NormalToAggregateSpecialTitle[messageList.First().TitleId.ResourceName],
                    Parameters = null
                };
            }

            return messageList.Take(1);
        }

        #endregion

        #region Classes / Structs

        /// <summary>
        /// Key for the specific-poster dictionary. The constructor throws ArgumentNullException for
        /// a null resource name.
        /// </summary>
        public struct MessageType
        {
            public MessageType(bool isDialog, string resourceName)
            {
                IsDialog = isDialog;
                ResourceName = resourceName ?? throw new ArgumentNullException(nameof(resourceName));
            }

            public bool IsDialog { get; set; }
            public string ResourceName { get; set; }
        }

        #endregion
    }
}
