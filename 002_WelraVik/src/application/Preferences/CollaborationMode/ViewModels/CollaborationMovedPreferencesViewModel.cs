/*
 * Fills a preferences slot that has no settings of its own and only offers a command that switches
 * the settings window to the Manage Drives tab. It never reports a change. Its initialization is
 * already complete, and saving succeeds without doing anything.
 */
using Common;
using WelraVik.application.Settings;
using WelraVik.application.Settings.Model;
using FluentResults;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WelraVik.application.Preferences.CollaborationMode.ViewModels
{
    public class CollaborationMovedPreferencesViewModel : IPreferencesViewModel, IAsyncInitialization
    {
        public CollaborationMovedPreferencesViewModel(ISettingsTabRequest settingsFacade)
        {
            if (settingsFacade == null)
            {
                throw new ArgumentNullException(nameof(settingsFacade));
            }

            // The command can always execute and ignores its parameter.
            MoveToDrivesTabCommand = new RelayCommand(_ => true, _ =>
            {
                settingsFacade.RequestTab(Tabs.ManageDrives);
            });
        }

        public ICommand MoveToDrivesTabCommand { get; }

        public bool IsChanged => false;

        public Task Initialization => Task.CompletedTask;

        /// <summary>
        /// The accessors discard handlers, so subscribers are never stored or notified. This
        /// matches IsChanged being constant false.
        /// </summary>
        public event EventHandler Changed
        {
            add { }
            remove { }
        }

        public void CreateBackup()
        {
            // Nothing to do
        }

        public Task<Result> Save()
        {
            return Task.FromResult(Result.Ok());
        }
    }
}
