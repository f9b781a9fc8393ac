/*
 * Defines a small hierarchy of FluentResults errors for media metadata reads. Every specific
 * failure kind derives from MediaMetadataError, so a caller can match on the base type to catch
 * them all or on a subtype to handle one case.
 */
using FluentResults;

namespace WelraVik.application.MediaInfo.Errors
{
    public class MediaMetadataError : Error
    {
        public MediaMetadataError(string message) : base(message)
        {
        }
    }

    public class InternalError : MediaMetadataError
    {
        public InternalError(string message) : base(message)
        {
        }
    }

    public class MalformedOutputError : MediaMetadataError
    {
        public MalformedOutputError(string message) : base(message)
        {
        }
    }

    public class UnsupportedFileTypeError : MediaMetadataError
    {
        public UnsupportedFileTypeError(string message) : base(message)
        {
        }
    }

    public class SmartCacheUnavailableError : MediaMetadataError
    {
        public SmartCacheUnavailableError(string message) : base(message)
        {
        }
    }

    public class MetadataBudgetExceededError : MediaMetadataError
    {
        public MetadataBudgetExceededError(string message, long bytesRead, long budgetBytes) : base(message)
        {
            // The byte counts are stored in the error's Metadata dictionary, so they travel with
            // the failed result as values and not only inside the message text.
            Metadata["bytesRead"] = bytesRead;
            Metadata["budgetBytes"] = budgetBytes;
        }
    }
}
