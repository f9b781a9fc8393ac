namespace WelraVik.IPC.Models
{
    /// <summary>
    ///     A profile is identified by a pair of values: a username and a domain.
    /// </summary>
    public class AbcProfileCacheUsage
    {
        public string Username { get; set; }

        public string Domain { get; set; }

        public long CacheUsedBytes { get; set; }
        
        public bool IsCacheComplete { get; set; }
    }
}
