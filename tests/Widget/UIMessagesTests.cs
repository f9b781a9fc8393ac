/*
 * Tests for how UIMessagesFacade sends each message to the toast poster, the dialog poster, or a
 * poster registered for a specific message type. They also test how repeated messages are merged.
 * Aggregated posts are shown later rather than at once, so those tests poll with WaitFor before
 * they assert. Each Poster records what it receives in a concurrent queue, so posts from any
 * thread are kept.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.UIMessages;
using WelraVik.Utils;
using Xunit;
using MessageType = WelraVik.application.UIMessages.UIMessagesFacade.MessageType;

namespace Tests.Widget
{
    /// <summary>UI messages: the poster each message goes to, and how repeats are merged.</summary>
    public class UIMessagesTests
    {
        /// <summary>
        /// Used both as the map key for the specific poster and as a message's resource name.
        /// </summary>
        private const string LowDiskSpace = "LowDiskSpaceOnDriveToSynchronize_Message";

        private readonly Poster _toast = new Poster();
        private readonly Poster _dialog = new Poster();
        private readonly Poster _lowDiskSpace = new Poster();
        private readonly UIMessagesFacade _facade;

        public UIMessagesTests()
        {
            // The key pairs isDialog false with LowDiskSpace, so the same name sent as a dialog
            // does not match it and goes to the dialog poster.
            _facade = new UIMessagesFacade(_toast, _dialog, new Dictionary<MessageType, IMessagePoster>
            {
                { new MessageType(isDialog: false, resourceName: LowDiskSpace), _lowDiskSpace },
            });
        }

        /// <summary>
        /// The last row has no message id, so it is posted nowhere.
        /// </summary>
        [Theory]
        [InlineData(false, "FileUnlocked_Title", "toast")]
        [InlineData(true, "FileUnlocked_Title", "dialog")]
        [InlineData(false, LowDiskSpace, "specific")]
        [InlineData(true, LowDiskSpace, "dialog")]
        [InlineData(false, null, "none")]
        public async Task AMessageGoesToTheToastTheDialogOrItsOwnPoster(bool isDialog, string resourceName, string poster)
        {
            await _facade.Post(Message(resourceName, isDialog, UIMessageAggregation.NO_AGGREGATION));

            Assert.Equal(poster == "toast" ? 1 : 0, _toast.Posted.Count);
            Assert.Equal(poster == "dialog" ? 1 : 0, _dialog.Posted.Count);
            Assert.Equal(poster == "specific" ? 1 : 0, _lowDiskSpace.Posted.Count);
        }

        [Fact]
        public async Task FiveDistinctMessagesInASecondBecomeOneWithTheCountTitle()
        {
            // Six distinct paths, f0 to f5, are posted in quick succession.
            for (var i = 0; i < 6; i++)
            {
                await _facade.Post(Message("FileUnlocked_Title", false, UIMessageAggregation.AGGREGATE, "UnableToUploadFile_Title", "f" + i));
            }

            // Repeating f0 adds nothing, so the merged title counts 6 files, not 7.
            await _facade.Post(Message("FileUnlocked_Title", false, UIMessageAggregation.AGGREGATE, "UnableToUploadFile_Title", "f0"));
            await WaitFor(() => _toast.Posted.Count > 0);

            var shown = Assert.Single(_toast.Posted);
            // The six messages become one toast whose title is the many-files resource.
            Assert.Equal("UnableToUploadManyFiles_Title", shown.TitleId.ResourceName);
            Assert.Equal("Unable to upload 6 files", PostUIMessageHelper.GetStringFromId(shown.TitleId));
        }

        [Fact]
        public async Task FewerDistinctMessagesAreShownEachOnceAndFirstOnlyDropsRepeats()
        {
            // Path "a" is posted twice and "b" once; the repeat is merged, so two toasts remain.
            await _facade.Post(Message("FileUnlocked_Title", false, UIMessageAggregation.AGGREGATE, "LockExpired_Title", "a"));
            await _facade.Post(Message("FileUnlocked_Title", false, UIMessageAggregation.AGGREGATE, "LockExpired_Title", "a"));
            await _facade.Post(Message("FileUnlocked_Title", false, UIMessageAggregation.AGGREGATE, "LockExpired_Title", "b"));
            // FIRST_ONLY drops the second identical dialog, leaving one.
            await _facade.Post(Message("LockReleased_Title", true, UIMessageAggregation.FIRST_ONLY));
            await _facade.Post(Message("LockReleased_Title", true, UIMessageAggregation.FIRST_ONLY));
            await WaitFor(() => _toast.Posted.Count >= 2);

            // The order of the two toasts is not fixed, so the paths are sorted before comparing.
            Assert.Equal(new[] { "a", "b" }, _toast.Posted.Select(m => m.Context["path"]).OrderBy(p => p));
            Assert.Single(_dialog.Posted);
        }

        /// <summary>
        /// MessageId is null when no resource name is given, while TitleId and the "path" context
        /// are always set.
        /// </summary>
        private static PostUIMessageEventData Message(string resourceName, bool isDialog, UIMessageAggregation aggregation,
            string title = "FileUnlocked_Title", string path = "p")
        {
            return new PostUIMessageEventData
            {
                IsDialog = isDialog,
                Aggregation = aggregation,
                MessageId = resourceName == null ? null : new MessageId { ResourceName = resourceName },
                TitleId = new MessageId { ResourceName = title },
                Context = new Dictionary<string, string> { { "path", path } },
            };
        }

        /// <summary>
        /// Polls up to 100 × 50 ms (5 s), then always waits 200 ms more so a late extra post is
        /// counted before Single-style asserts.
        /// </summary>
        private static async Task WaitFor(System.Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(50);
            }

            await Task.Delay(200);
        }

        private class Poster : IMessagePoster
        {
            private readonly ConcurrentQueue<PostUIMessageEventData> _posted = new ConcurrentQueue<PostUIMessageEventData>();

            /// <summary>
            /// Returns a snapshot, so later posts do not change a list already read.
            /// </summary>
            public List<PostUIMessageEventData> Posted => _posted.ToList();

            public Task Post(PostUIMessageEventData postUIMessageEventData)
            {
                _posted.Enqueue(postUIMessageEventData);
                return Task.CompletedTask;
            }
        }
    }
}
