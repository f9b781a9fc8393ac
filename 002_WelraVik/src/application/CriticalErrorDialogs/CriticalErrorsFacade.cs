/*
 * Shows the CBFS mounting error dialog for a drive through an atomic flag. The flag is set through
 * FalseToTrue before the non-blocking dialog is shown and cleared once that dialog's task
 * completes.
 */
using System.Threading.Tasks;

using Common.Dialog;

using WelraVik.application.CriticalErrorDialogs.ViewModels;
using WelraVik.Utils;

namespace WelraVik.application.CriticalErrorDialogs
{
	public class CriticalErrorsFacade : ICriticalErrorsFacade
	{
		private readonly IDialogService _mDialogService;
		private AtomicBoolean _mShowingCBFSMountingError = new AtomicBoolean( false );

		public CriticalErrorsFacade( IDialogService dialogService )
		{
			this._mDialogService = dialogService;
		}

		public async Task ShowCBFSMountingError( string driveID )
		{
			if ( this._mShowingCBFSMountingError.FalseToTrue() )
			{
				var vm = new CBFSMountingErrorDialogViewModel( driveID );
				// Awaiting keeps the flag set for as long as the dialog is open.
				await this._mDialogService.ShowNoBlockingDialog( vm );
				// Reset flag after closed
				this._mShowingCBFSMountingError.Value = false;
			}
		}
	}
}
