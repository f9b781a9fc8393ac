namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// Asks the UI to close the document window of a file now edited in collaboration.
	/// </summary>
	public class CollaborationFileCloseRequestedEventArgs : CollaborationEventArgsBase
	{
	}
}
