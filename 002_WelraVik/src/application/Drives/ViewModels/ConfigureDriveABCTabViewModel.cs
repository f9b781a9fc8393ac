/*
 * Dialog tab for the cache settings inherited from ABCCacheConfigurationViewModelBase, with change
 * tracking added. InitializeIfNeeded loads the values once and snapshots EvictionThreshold and the
 * selected drive letter. After that, any change to those two properties recomputes IsChanged
 * against the snapshot and raises Changed for the owning dialog.
 */
using System.Threading.Tasks;
using System;

using WelraVik.application.ABCCacheConfiguration;
using WelraVik.application.Drives.Configurations;
using FluentResults;
using NLog;

using WelraVik.Utils;

namespace WelraVik.application.Drives.ViewModels
{
	public class ConfigureDriveABCTabViewModel : ABCCacheConfigurationViewModelBase, IDriveConfiguration
	{
		public ConfigureDriveABCTabViewModel(string username, string actualCysavikDomain) : base("ConfigureDriveABCTabViewModel", username, actualCysavikDomain, true, null, null)
		{
			_mUsername = username;
			_mActualCysavikDomain = actualCysavikDomain;
			_mLogger = LogHelper.GetLogger("ConfigureDriveABCTabViewModel");
			PropertyChanged += OnPropertyChanged;
		}

		private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (IsConfigurationProperty(e.PropertyName))
				NotifyChanged();
		}

		private bool IsConfigurationProperty(string propertyName)
		{
			return propertyName == nameof(EvictionThreshold)
				|| propertyName == nameof(SelectedDrive);
		}

		public bool IsChanged => _mIsChanged;
		public event EventHandler Changed;

		/// <summary>
		/// Runs Initialize and the snapshot only on the first call. The flag is set last, so
		/// property changes raised while loading leave IsChanged false.
		/// </summary>
		public async Task InitializeIfNeeded()
		{
			if (_mIsInitialized)
				return;

			await Initialize();
			CreateBackup();
			_mIsInitialized = true;
		}

		/// <summary>
		/// Shows a wait cursor while the base class validates and saves, and turns a false result
		/// into a failed Result.
		/// </summary>
		public async Task<Result> Save()
		{
			using (new WaitCursor())
			{
				return await ValidateAndSaveConfiguration() ? Result.Ok() : Result.Fail("Failed to save ABC configuration.");
			}
		}

		public void CreateBackup()
		{
			_mBackupData = new Backup
			{
				EvictionThreshold = EvictionThreshold,
				DriveLetter = SelectedDrive?.Letter
			};
		}

		private void NotifyChanged()
		{
			// Example: with a snapshot of threshold "80" and letter "E", editing the threshold to
			// "90" sets IsChanged to true, and setting it back to "80" clears it.
			_mIsChanged = _mIsInitialized && (_mBackupData.EvictionThreshold != EvictionThreshold || _mBackupData.DriveLetter != SelectedDrive?.Letter);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		private struct Backup
		{
			public string EvictionThreshold;
			public string DriveLetter;
		}

		private readonly Logger _mLogger;
		private readonly string _mUsername;
		private readonly string _mActualCysavikDomain;
		private Backup _mBackupData;
		private bool _mIsChanged;
		private bool _mIsInitialized;
	}
}
