/*
 * Gives the offline sync state of one drive, and extends ICache over a string-keyed dictionary of
 * such states.
 */
using WelraVik.Cache;
using WelraVik.IPC.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace WelraVik.IPC.Queries
{
    public interface IGetOfflineSyncStateWELNOVELQuery : ICache<Dictionary<string, OfflineSyncState>>
    {
        Task<OfflineSyncState> Get(string driveId);
    }
}
