using System;
using System.Collections.ObjectModel;
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;

namespace WelraVik.ViewModel
{
    /// <summary>
    /// The short messages shown over a view (View/ActionMessages/ActionMessageContainer): each
    /// stays for DisplayTime, newest last. Called on the view's thread.
    /// </summary>
    public class UCActionMessageVM : ObservableObject, IViewModel, IShowActionMessageCommand
    {
        public static readonly TimeSpan DisplayTime = TimeSpan.FromSeconds(5);

        private readonly IDelay _mDelay;

        public UCActionMessageVM(IDelay delay)
        {
            _mDelay = delay ?? throw new ArgumentNullException(nameof(delay));
        }

        public ObservableCollection<ActionMessage> ActionMessages { get; } = new ObservableCollection<ActionMessage>();

        public async void Show(string message, ActionMessageType actionMessageType)
        {
            var actionMessage = new ActionMessage(message, actionMessageType);
            ActionMessages.Add(actionMessage);
            await _mDelay.TaskDelay(DisplayTime);
            ActionMessages.Remove(actionMessage);
        }

        /// <summary>
        /// One message as View/ActionMessages/ActionMessageControl shows it.
        /// </summary>
        public class ActionMessage
        {
            public ActionMessage(string message, ActionMessageType type)
            {
                Message = message;
                Type = type;
            }

            public string Message { get; }

            public ActionMessageType Type { get; }
        }
    }
}
