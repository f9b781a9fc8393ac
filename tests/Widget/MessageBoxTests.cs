/*
 * Tests for the inline message box and for the short action messages. A box shown through
 * WidgetMessageFacade sits in its owner container while a task waits for the answer. Action
 * messages stay until a delay ends, and ManualDelay replaces real waiting so the test decides when
 * that display time is over. Widget messages reach the action list only after the queued UI-thread
 * actions run. Texts copies message texts in list order for comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.WidgetMessageBox;
using WelraVik.application.WidgetMessageBox.Results;
using WelraVik.application.WidgetMessageBox.ViewModels;
using WelraVik.application.WidgetMessageBox.ViewModels.TurboAdvanced;
using WelraVik.ViewModel;
using Xunit;

namespace Tests.Widget
{
    /// <summary>Inline message boxes and the short action messages.</summary>
    public class MessageBoxTests
    {
        /// <summary>
        /// The theory answers once through ActionCommand (connect true) and once through
        /// CancelCommand, and the checked checkbox carries into DoNotShowMessageAgain in both
        /// cases.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task AMessageBoxShowsInItsOwnerUntilAnsweredAndGivesTheAnswer(bool connect)
        {
            var owner = new WidgetMessageBoxContainerViewModel();
            var box = new ConnectWidgetMessageBoxViewModel { IsCheckboxChecked = true };

            // The box goes into the owner at once, but the returned task stays pending until a
            // command on the box answers it.
            var answer = new WidgetMessageFacade(owner).ShowMessageBox<ConnectWidgetMessageBoxViewModel, TurboConnectResult>(box);
            Assert.True(owner.IsWidgetMessageBoxOpen);
            Assert.Same(box, owner.WidgetMessageBoxViewModel);
            Assert.False(answer.IsCompleted);

            (connect ? box.ActionCommand : box.CancelCommand).Execute(null);
            var result = await answer;

            // For example, connect = false runs CancelCommand, so WidgetMessageResult is false.
            Assert.Equal(connect, result.WidgetMessageResult);
            Assert.True(result.DoNotShowMessageAgain);
            Assert.False(owner.IsWidgetMessageBoxOpen);
        }

        [Fact]
        public async Task AnAnsweredBoxReplacedMeanwhileLeavesTheNewOneOpen()
        {
            var owner = new WidgetMessageBoxContainerViewModel();
            var facade = new WidgetMessageFacade(owner);
            var first = new ConnectWidgetMessageBoxViewModel();
            var second = new ConnectWidgetMessageBoxViewModel();

            var firstAnswer = facade.ShowMessageBox<ConnectWidgetMessageBoxViewModel, TurboConnectResult>(first);
            // The second box replaces the first in the same owner before the first is answered.
            var secondAnswer = facade.ShowMessageBox<ConnectWidgetMessageBoxViewModel, TurboConnectResult>(second);
            // Answering the replaced box completes its own task but must not close the owner,
            // which now holds the second box.
            first.CancelCommand.Execute(null);
            await firstAnswer;

            Assert.True(owner.IsWidgetMessageBoxOpen);
            Assert.Same(second, owner.WidgetMessageBoxViewModel);
            Assert.False(secondAnswer.IsCompleted);
        }

        [Fact]
        public async Task AnActionMessageStaysForItsDisplayTime()
        {
            // ManualDelay records the requested span and holds every delay until Elapse is called.
            var delay = new ManualDelay();
            var messages = new UCActionMessageVM(delay);

            ((IShowActionMessageCommand)messages).Show("Host name copied", ActionMessageType.Info);
            ((IShowActionMessageCommand)messages).Show("Unable to connect", ActionMessageType.Error);

            Assert.Equal(new[] { "Host name copied", "Unable to connect" }, Texts(messages));
            // Requested keeps only the last call's span, so this checks that the most recent
            // message asked for DisplayTime.
            Assert.Equal(UCActionMessageVM.DisplayTime, delay.Requested);
            // Elapse completes the one shared task, which ends both messages' delays together.
            // Removal then happens asynchronously, so the loop polls up to 50 × 20 ms, about one
            // second.
            delay.Elapse();
            for (var i = 0; i < 50 && messages.ActionMessages.Count > 0; i++)
            {
                await Task.Delay(20);
            }

            Assert.Empty(messages.ActionMessages);
        }

        [Fact]
        public void TheWidgetsMessagesShowAsActionMessagesOfTheirKindOnTheUIThread()
        {
            var delay = new ManualDelay();
            var messages = new UCActionMessageVM(delay);
            var onUIThread = new List<Action>();
            // Every show is handed to onUIThread.Add, so nothing reaches the list until those
            // queued actions are run below.
            WidgetMessages.ShowAsActionMessages(messages, onUIThread.Add);

            WidgetMessages.ShowWidgetActionMessage("Drive saved");
            WidgetMessages.ShowWidgetErrorMessage("File not found");
            WidgetMessages.ShowWidgetWarningMessage("Query too short");
            // The command message is sent too, but the check below filters to the three sent
            // texts, so anything else it adds is ignored.
            WidgetMessages.SendCommandMessage("ContactSupportDialog", null);
            Assert.Empty(messages.ActionMessages);
            // Iterating a copy keeps the foreach valid even if running an action queues another.
            foreach (var show in onUIThread.ToArray())
            {
                show();
            }

            var sent = new[] { "Drive saved", "File not found", "Query too short" };
            // The types must appear in the order of the calls: Info, Error, Warning.
            Assert.Equal("Info Error Warning", string.Join(" ", messages.ActionMessages.Where(message => sent.Contains(message.Message)).Select(message => message.Type)));
            // Releases the pending delays so no message task is left waiting after the test.
            delay.Elapse();
        }

        private static string[] Texts(UCActionMessageVM messages)
        {
            var texts = new string[messages.ActionMessages.Count];
            for (var i = 0; i < texts.Length; i++)
            {
                texts[i] = messages.ActionMessages[i].Message;
            }

            return texts;
        }

        private class ManualDelay : IDelay
        {
            /// <summary>
            /// One source serves every TaskDelay call; it can complete only once, so a second
            /// Elapse would throw.
            /// </summary>
            private readonly TaskCompletionSource<bool> _elapsed = new TaskCompletionSource<bool>();

            public TimeSpan Requested { get; private set; }

            public void Elapse() => _elapsed.SetResult(true);

            public Task TaskDelay(TimeSpan delayTime)
            {
                Requested = delayTime;
                return _elapsed.Task;
            }

            /// <summary>
            /// Does nothing, so any synchronous wait returns at once.
            /// </summary>
            public void ThreadSleep(TimeSpan delayTime)
            {
            }
        }
    }
}
