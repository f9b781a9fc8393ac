// Stand-in for CefSharp's event arguments and script result that WelraVik reads.
using System;

namespace CefSharp
{
    /// <summary>
    /// Nothing sets Message in this stub, so it is always null, unlike CefSharp, where it carries
    /// the posted message.
    /// </summary>
    public class JavascriptMessageReceivedEventArgs : EventArgs
    {
        /// <summary>What the page passed to cefSharp.postMessage.</summary>
        public object Message { get; }
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(IFrame frame, string url)
        {
            Frame = frame;
            Url = url;
        }

        public IFrame Frame { get; }

        public string Url { get; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame)
        {
            Frame = frame;
        }

        public IFrame Frame { get; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool isLoading)
        {
            IsLoading = isLoading;
        }

        public bool IsLoading { get; }
    }

    public class JavascriptResponse
    {
        public JavascriptResponse(bool success, string message, object result)
        {
            Success = success;
            Message = message;
            Result = result;
        }

        public bool Success { get; }

        /// <summary>Why the script failed, when it did.</summary>
        public string Message { get; }

        public object Result { get; }
    }
}
