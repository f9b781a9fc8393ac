/*
 * Drives the offline folders settings tab. Opening the tab logs the visit, loads folder rows from
 * the query and hooks each row's PropertyChanged to track selection. It then subscribes to the
 * pipe's offline-folders-changed event, which reloads the list. Selection is remembered as a set
 * of row hash codes, so it survives reloads that build new row objects. Select-all skips
 * organisation-managed rows, removal sends every selected folder to the facade in one call, and
 * closing the tab unsubscribes from the pipe event.
 */
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.Notifications.Model;
using WelraVik.application.OfflineFolders;
using WelraVik.application.OfflineFolders.DTOs;
using WelraVik.application.OfflineFolders.EventLogger;
using WelraVik.application.Settings.Queries;
using WelraVik.IPC;
using WelraVik.Properties;
using WelraVik.Utils;
using FluentResults;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using OfflineFolder = WelraVik.application.OfflineFolders.DTOs.OfflineFolder;

namespace WelraVik.application.Settings.ViewModels.Tabs.OfflineFolders
{
	public class OfflineFoldersSettingsTabViewModel : OfflineFoldersSettingsTabViewModelBase, IAsyncInitialization
	{
		private readonly IOfflineFolderFacade _mOfflineFolderFacade;

		private readonly IGetOfflineFoldersQuery _mGetOfflineFoldersQuery;

		private readonly IOfflineFoldersEventLogger _mOfflineFoldersEventLogger;

		private readonly IShowActionMessageCommand _mShowActionMessageCommand;

		/// <summary>
		/// Hash codes of selected rows, built from drive id and local path; the set is kept across
		/// reloads and pruned after each load to rows that still exist.
		/// </summary>
		private readonly HashSet<int> _mSelectedFoldersHashes;

		private readonly NLog.Logger _mLogger;

		private IReadOnlyCollection<OfflineFolderViewModelBase> _mFolders;

		public OfflineFoldersSettingsTabViewModel(IOfflineFolderFacade offlineFolderFacade, IGetOfflineFoldersQuery getOfflineFoldersQuery, IOfflineFoldersEventLogger offlineFoldersEventLogger, IShowActionMessageCommand showActionMessageCommand)
		{
			_mOfflineFolderFacade = offlineFolderFacade ?? throw new ArgumentNullException("offlineFolderFacade");
			_mGetOfflineFoldersQuery = getOfflineFoldersQuery ?? throw new ArgumentNullException("getOfflineFoldersQuery");
			_mOfflineFoldersEventLogger = offlineFoldersEventLogger ?? throw new ArgumentNullException("offlineFoldersEventLogger");
			_mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException("showActionMessageCommand");
			_mSelectedFoldersHashes = new HashSet<int>();
			// Starts as an empty list rather than null, so the command predicate and IsAllSelected
			// can query Folders before the first load.
			_mFolders = new List<OfflineFolderViewModel>();
			RemoveSelectedCommand = new RelayCommand((object _) => Folders.Any((OfflineFolderViewModelBase folder) => folder.IsSelected), async delegate
			{
				await ExecuteRemoveSelectedCommand();
			});
			_mLogger = LogHelper.GetLogger("OfflineFoldersSettingsTabViewModel");
		}

		public override int Index => 1;

		public override string AutomationId => "OfflineFoldersTabToggleButton";

		public override NotificationTabs NotificationTab => NotificationTabs.OfflineFolders;

		public override bool IsAllSelected
		{
			get
			{
				// True only when every row is selected or organisation-managed and at least one
				// row is selected; for example, {selected, managed} gives true, {managed, managed}
				// gives false, and an empty list gives false.
				if (Folders.All((OfflineFolderViewModelBase folder) => folder.IsSelected || folder.IsManagedByOrganisation))
				{
					return Folders.Any((OfflineFolderViewModelBase folder) => folder.IsSelected);
				}
				return false;
			}
			set
			{
				// Managed rows are left untouched in both directions; each changed row raises
				// IsSelected, which updates the hash set.
				if (value)
				{
					SelectAllFolders();
				}
				else
				{
					DeselectAllFolders();
				}
				OnPropertyChanged("IsAllSelected");
			}
		}

		public override bool NoOfflineFolders => !Folders.Any();

		public override IReadOnlyCollection<OfflineFolderViewModelBase> Folders
		{
			get
			{
				return _mFolders;
			}
			set
			{
				_mFolders = value;
				OnPropertyChanged("Folders");
				OnPropertyChanged("IsAllSelected");
				OnPropertyChanged("NoOfflineFolders");
			}
		}

		/// <summary>
		/// Each read starts a new Initialize, so every tab opening logs, reloads and subscribes
		/// again.
		/// </summary>
		public Task Initialization => Initialize();

		private async Task Initialize()
		{
			_mOfflineFoldersEventLogger.LogOfflineFoldersTabClickedEvent();
			await GetFolders();
			SubscribeEvents();
		}

		private async Task GetFolders()
		{
			// Replacing Folders raises its notifications before the handlers below are attached
			// and before earlier selections are restored.
			Folders = await _mGetOfflineFoldersQuery.Get();
			foreach (OfflineFolderViewModelBase folder in Folders)
			{
				folder.PropertyChanged += delegate(object sender, PropertyChangedEventArgs eventArgs)
				{
					OnFolderIsSelectedChanged(sender, eventArgs.PropertyName);
				};
			}
			SelectFoldersThatWasSelectedPreviously();
		}

		private void SelectFoldersThatWasSelectedPreviously()
		{
			// Collects the hashes of rows still present, and IntersectWith then drops remembered
			// hashes whose folders are gone; for example, remembered {A, B} with a reload of A and
			// C leaves {A} and selects A.
			List<int> intersect = new List<int>();
			foreach (OfflineFolderViewModelBase folder in Folders)
			{
				int hashCode = folder.GetHashCode();
				if (_mSelectedFoldersHashes.Contains(hashCode))
				{
					intersect.Add(hashCode);
					folder.IsSelected = true;
				}
			}
			_mSelectedFoldersHashes.IntersectWith(intersect);
			OnPropertyChanged("IsAllSelected");
		}

		private async Task ExecuteRemoveSelectedCommand()
		{
			_mOfflineFoldersEventLogger.LogOfflineFoldersClickedRemovedSelectedFolderEvent();
			List<OfflineFolder> offlineFoldersToRemove = new List<OfflineFolder>();
			// Every selected row is sent, using its remote path, in a single removal request.
			foreach (OfflineFolderViewModelBase folder in Folders.Where((OfflineFolderViewModelBase folder) => folder.IsSelected))
			{
				offlineFoldersToRemove.Add(new OfflineFolder
				{
					DriveId = folder.DriveId,
					Path = folder.RemotePathWithCSP
				});
			}
			Result result = await _mOfflineFolderFacade.Remove(new OfflineFoldersParametersDTO(offlineFoldersToRemove));
			// On failure the joined error messages are logged and the user sees the go-online
			// warning.
			if (result.IsFailed)
			{
				_mLogger.Error("Failed to remove folder. Errors: " + string.Join(" ", result.Errors.Select((IError error) => error.Message)));
				_mShowActionMessageCommand.Show(global::WelraVik.Properties.Resources.OfflineFoldersGoOnlineToRemoveFolders_Message, ActionMessageType.Warning);
			}
		}

		private void SelectAllFolders()
		{
			foreach (OfflineFolderViewModelBase folder in Folders)
			{
				if (!folder.IsManagedByOrganisation)
				{
					folder.IsSelected = true;
				}
			}
		}

		private void DeselectAllFolders()
		{
			foreach (OfflineFolderViewModelBase folder in Folders)
			{
				if (!folder.IsManagedByOrganisation)
				{
					folder.IsSelected = false;
				}
			}
		}

		private void OnFolderIsSelectedChanged(object sender, string propertyName)
		{
			// Only IsSelected changes from OfflineFolderViewModel rows update the set; other
			// properties and other row types are ignored.
			if (propertyName == "IsSelected" && sender is OfflineFolderViewModel offlineFolderViewModel)
			{
				if (offlineFolderViewModel.IsSelected)
				{
					_mSelectedFoldersHashes.Add(offlineFolderViewModel.GetHashCode());
				}
				else
				{
					_mSelectedFoldersHashes.Remove(offlineFolderViewModel.GetHashCode());
				}
				OnPropertyChanged("IsAllSelected");
			}
		}

		public override Task<bool> CanNavigateAway()
		{
			return Task.FromResult(result: true);
		}

		public override Task OnTabClosed()
		{
			UnsubscribeEvents();
			return Task.CompletedTask;
		}

		public override Task OnTabOpened()
		{
			return Initialization;
		}

		public void SubscribeEvents()
		{
			PipeEventManager.OfflineFoldersChangedEvent += PipeEventManager_OfflineFolderChanged;
		}

		/// <summary>
		/// Any folder change reported by the pipe rebuilds the whole list, and remembered
		/// selections are reapplied.
		/// </summary>
		private async void PipeEventManager_OfflineFolderChanged(string parameters)
		{
			await GetFolders();
		}

		public void UnsubscribeEvents()
		{
			PipeEventManager.OfflineFoldersChangedEvent -= PipeEventManager_OfflineFolderChanged;
		}
	}
	/// <summary>
	/// Shared header text, title and width for the offline folders tab; the concrete tab supplies
	/// the index, automation id, notification tab and lifecycle methods.
	/// </summary>
	public abstract class OfflineFoldersSettingsTabViewModelBase : ObservableObject, ISettingTabViewModel
	{
		public SettingsHeaderViewModel SettingsHeader { get; } = new SettingsHeaderViewModel(global::WelraVik.Properties.Resources.ManageOfflineFoldersTitle_Text);

		public virtual int HeadersMaxWidth => 121;

		public virtual string Header => global::WelraVik.Properties.Resources.OfflineFoldersSettingsTabName_Text;

		public virtual ICommand RemoveSelectedCommand { get; set; }

		public virtual ICommand UpdateSelectedCommand { get; set; }

		public virtual bool IsAllSelected { get; set; }

		public virtual IReadOnlyCollection<OfflineFolderViewModelBase> Folders { get; set; }

		public virtual bool NoOfflineFolders { get; protected set; }

		public abstract int Index { get; }

		public abstract string AutomationId { get; }

		public abstract NotificationTabs NotificationTab { get; }

		public abstract Task<bool> CanNavigateAway();

		public abstract Task OnTabClosed();

		public abstract Task OnTabOpened();
	}
}
