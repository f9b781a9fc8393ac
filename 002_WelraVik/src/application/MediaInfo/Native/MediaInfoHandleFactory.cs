using WelraVik.Utils;
using NLog;

namespace WelraVik.application.MediaInfo.Native;

/// <summary>
/// The result of a buffered open: whether it succeeded, how many bytes were read, and whether the
/// budget was exceeded.
/// </summary>
public readonly struct OpenBufferResult
{
    public bool Ok { get; }
    public long BytesRead { get; }
    public bool BudgetExceeded { get; }

    /// <summary>
    /// BudgetExceeded is independent of success; the service checks it first.
    /// </summary>
    public OpenBufferResult(bool success, long bytesRead, bool budgetExceeded)
    {
        Ok = success;
        BytesRead = bytesRead;
        BudgetExceeded = budgetExceeded;
    }
}

public class MediaInfoHandleFactory : IMediaInfoHandleFactory
{
    /// <summary>
    /// Each call returns a new handle that the caller owns and must dispose.
    /// </summary>
    public IMediaInfoHandle Create() => new MediaInfoHandle();
}
