/*
 * Four exception types: two pass a message to the base Exception, one adds no data, and one keeps
 * a list of file names for whoever catches it to read.
 */
using System;
using System.Collections.Generic;

namespace WelraVik.application.CysavikActions.Actions
{
    public class FLUIHeaderException : Exception
    {
        public FLUIHeaderException(string message) : base(message)
        {
        }
    }

    public class FLUIActionStageException : Exception
    {
        public FLUIActionStageException(string message) : base(message)
        {
        }
    }

    public class FLUINoNetworkException : Exception
    {
    }

    public class FLUIUnlockPermissionDeniedException : Exception
    {
        public IReadOnlyList<string> FileNames { get; }

        public FLUIUnlockPermissionDeniedException(IReadOnlyList<string> fileNames)
        {
            // The list is stored exactly as passed, so a null list reaches FileNames unchanged.
            FileNames = fileNames;
        }
    }
}
