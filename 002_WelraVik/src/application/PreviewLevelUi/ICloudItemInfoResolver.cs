/*
 * Resolves a list of cloud paths on one drive in one awaitable call, returning a CloudItemInfo per
 * string key.
 */
using WelraVik.IPC.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.PreviewLevelUi
{
    internal interface ICloudItemInfoResolver
    {
        Task<IReadOnlyDictionary<string, CloudItemInfo>> ResolveAsync(string driveId, IReadOnlyList<string> cloudPaths);
    }
}
