/*
 * Base for dialog view models that show a title and a message. The constructor rejects null, empty
 * or whitespace text for either one. Subclasses call RequestClose to raise CloseRequested with a
 * yes/no result.
 */
using System;
using Common.Dialog;

namespace WelraVik.application.Common.ViewModels
{
    public abstract class MessageWithTitleDialogViewModel : IDialogRequestClose
    {
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        protected MessageWithTitleDialogViewModel(string title, string message)
        {
            if (string.IsNullOrWhiteSpace(title))
            {
                throw new ArgumentException($"'{nameof(title)}' cannot be null or whitespace.", nameof(title));
            }

            if (string.IsNullOrWhiteSpace(message))
            {
                throw new ArgumentException($"'{nameof(message)}' cannot be null or whitespace.", nameof(message));
            }
            Title = title;
            Message = message;
        }

        public string Title { get; }

        public string Message { get; }

        /// <summary>
        /// With no subscriber the close request is silently dropped.
        /// </summary>
        protected void RequestClose(bool result)
        {
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(result));
        }
    }
}
