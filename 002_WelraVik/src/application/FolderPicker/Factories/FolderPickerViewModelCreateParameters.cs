/*
 * Bundles the header text, the proceed command and the dispatcher into one object for creating the
 * folder picker view model. All three are set once in the constructor and are read-only after
 * that.
 */
using Common;
using WelraVik.application.FolderPicker.Commands;

namespace WelraVik.application.FolderPicker.Factories
{
	public class FolderPickerViewModelCreateParameters
	{
		public FolderPickerViewModelCreateParameters(string header, IProceedCommand proceedCommand, IDispatcher dispatcher)
		{
			this.Header = header;
			this.ProceedCommand = proceedCommand;
			this.Dispatcher = dispatcher;
		}

		public string Header
		{
			get;
		}

		public IProceedCommand ProceedCommand
		{
			get;
		}

		public IDispatcher Dispatcher
		{
			get;
		}
	}
}
