namespace WelraVik.IPC
{
    /// <summary>
    /// The user-facing reason for a skipped item; NotSet is the default, for a code no reason is
    /// given for.
    /// </summary>
    public enum SkipReason
    {
        NotSet,
        ContactSupport,
        FileInUseByAnotherProcess,
        MalwareDetected,
        DomainOutOfSpace,
        TooManyFilesInFolder,
        ExcludedFromUpload,
        EmptyFile,
        ShortPathConflict,
        ActiveDatabaseFile,
        InsufficientPermissions,
        FileIsTooLarge,
        NameTooLong,
        PathTooLong,
        UnsupportedCharacters,
        GSuiteFile,
        UnableToUpdate,
        IncompleteFile,
        FileIsLocked,
        DestinationPathNotFound,
        LocalDiskFull,
    }
}
