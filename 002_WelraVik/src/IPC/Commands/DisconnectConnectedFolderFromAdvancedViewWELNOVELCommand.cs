/*
 * Disconnects a connected folder, reporting the advanced view as its source.
 */
namespace WelraVik.IPC.Commands;

public class DisconnectConnectedFolderFromAdvancedViewWELNOVELCommand : DisconnectConnectedFolderWELNOVELCommand
{
    protected override string ActionSource => "advanced_view";
}
