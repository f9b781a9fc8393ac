namespace WelraVik.IPC
{
    /// <summary>
    /// Why the sync skipped an item, as the service reports it. SkippedPathUtils.TranslateSkipCode
    /// turns each code into the SkipReason shown to the user.
    /// </summary>
    public enum SkipCode
    {
        Unknown,
        GenericError,
        ApiError,
        PermLocked,
        PermMalware,
        OutOfSpace,
        PermTooManyFiles,
        PermExcluded,
        EmptyFile,
        FsShortPathConflict,
        UploadDelayed,
        PermGeneric,
        PermProhibited,
        PermExists,
        PermConflict,
        PermInvalidLocation,
        MetaFileTooLarge,
        MetaFilenameLen,
        MetaPathLen,
        MetaFilenameChars,
        FsGeneric,
        MetaGeneric,
        MetaMtime,
        HttpGeneric,
        GSuiteForbidden,
        MetaConflict,
        IncompleteFile,
        LockedFile,
        DestinationNotFound,
        FsLocalDiskFull,
    }
}
