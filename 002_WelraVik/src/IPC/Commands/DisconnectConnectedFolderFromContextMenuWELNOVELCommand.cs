/*
 * Disconnects a connected folder, reporting the context menu as the action's source.
 */
using JetBrains.Annotations;

namespace WelraVik.IPC.Commands;

[UsedImplicitly]
public class DisconnectConnectedFolderFromContextMenuWELNOVELCommand : DisconnectConnectedFolderWELNOVELCommand
{
    protected override string ActionSource => "context_menu";
}
