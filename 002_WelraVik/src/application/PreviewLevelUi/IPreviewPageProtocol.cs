/*
 * Describes one preview page: its relative URL, how to recognise its ready message and which
 * selections it handles. The list from GetCloudPathsToResolve matches the input of
 * ICloudItemInfoResolver.ResolveAsync. That method's dictionary matches the cloudInfo that
 * BuildSelectionMessage takes.
 */
using WelraVik.IPC.Models;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace WelraVik.application.PreviewLevelUi
{
    internal interface IPreviewPageProtocol
    {
        string RelativeUrl { get; }
        bool IsReadySignal(JObject message);
        bool AppliesTo(PreviewSelection selection);
        IReadOnlyList<string> GetCloudPathsToResolve(PreviewSelection selection);
        object BuildSelectionMessage(PreviewSelection selection, IReadOnlyDictionary<string, CloudItemInfo> cloudInfo);
    }
}
