/*
 * Abstract bindable surface of the configure-drive dialog. Each value is a virtual auto-property,
 * so a derived view model can add change notification. The two settings tabs can be assigned only
 * by derived classes.
 */
using System.Collections.Generic;
using System.Windows.Input;

using WelraVik.application.Drives.Configurations;

using Common;

namespace WelraVik.application.Drives.ViewModels
{
	public abstract class ConfigureDriveViewModelBase : ObservableObject
	{
		public virtual string ServerName { get; set; }

		public virtual string Domain { get; set; }

		public virtual string Username { get; set; }

		public virtual string Label { get; set; }

		public virtual IReadOnlyCollection<string> DriveLetters { get; set; }

		public virtual string Letter { get; set; }

		public virtual string MountPoint { get; set; }

		public IDriveConfiguration CollaborationSettings { get; protected set; }
		/// <summary>
		/// ConfigureDriveViewModel leaves this null for drives that are not in a smart-cache state,
		/// so readers must allow for null.
		/// </summary>
		public IDriveConfiguration ABCSettings { get; protected set; }

		public virtual ICommand CancelCommand { get; set; }

		public virtual ICommand SaveCommand { get; set; }

		public virtual bool IsChanged { get; set; }

		public virtual bool IsMassDeployed { get; set; }
	}
}
