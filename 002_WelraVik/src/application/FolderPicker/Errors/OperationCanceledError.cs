/*
 * Turns a cancellation exception into a FluentResults error that reuses the exception's message.
 */
using FluentResults;
using System;

namespace WelraVik.application.FolderPicker.Errors
{
    public class OperationCanceledError : Error
    {
        public OperationCanceledError(OperationCanceledException exception) : base(exception.Message)
        {
        }
    }
}
