/*
 * Serves as the view model for the CBFS mounting error dialog. It stores the drive ID it was
 * created with and exposes a close command that can always run and raises CloseRequested with
 * false.
 */
using System;
using System.Windows.Input;

using Common;
using Common.Dialog;

namespace WelraVik.application.CriticalErrorDialogs.ViewModels
{
	public class CBFSMountingErrorDialogViewModel : IDialogRequestClose
	{
		private readonly string _mDriveID;

#pragma warning disable 67
		public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;
#pragma warning restore 67

		public CBFSMountingErrorDialogViewModel( string driveID )
		{
			this._mDriveID = driveID;
		}

		/// <summary>
		/// A new RelayCommand is built each time this property is read.
		/// </summary>
		public ICommand CloseCommand => new RelayCommand( o => true, o => this.Close() );

		void Close()
		{
			this.CloseRequested?.Invoke( this, new DialogCloseRequestedEventArgs( false ) );
		}
	}
}
