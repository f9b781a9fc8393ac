/*
 * Opens the add-drive window through App, and for authentication keeps at most one
 * UCAddDriveWindow per drive id, reusing it when a second request for the same drive arrives. Each
 * call activates the window and then waits asynchronously until it closes, returning the window's
 * Result.
 */
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.View;
using WelraVik.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
namespace WelraVik.application.Drives
{
    public class TemporaryAddDriveFacade : IAddDriveFacade
    {
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        /// <summary>
        /// Maps drive id to its open authentication window. An entry is removed when its window
        /// closes.
        /// </summary>
        private readonly Dictionary<String, Window> _mAddDriveWindowList = new Dictionary<String, Window>();
        public TemporaryAddDriveFacade(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
        }
        public void AddDrive()
        {
            App.OpenAddDriveWindow();
        }
        public async Task<bool> AuthenticateDrive(Drive drive)
        {
            bool isDialogClosed = false;
            bool dialogResult = false;
            bool isExistingWindow = true;
            if (!_mAddDriveWindowList.ContainsKey(drive.DriveId))
            {
                isExistingWindow = false;
                UCAddDriveWindow dlg = new UCAddDriveWindow(_mGetConnectedDrivesWELNOVELQuery, drive);

                // Removing the entry on close lets a later call for the same drive build a fresh
                // window.
                dlg.Closed += (sDlg, aDlg) =>
                {
                    isDialogClosed = true;
                    dialogResult = dlg.Result;
                    _mAddDriveWindowList.Remove(drive.DriveId);
                };
                _mAddDriveWindowList.Add(drive.DriveId, dlg);
            }

            var window = _mAddDriveWindowList[drive.DriveId];

            if (window != null)
            {
                if (isExistingWindow)
                {
                    // A repeated call shares the earlier window but attaches its own handler, so
                    // each waiting caller receives the outcome.
                    window.Closed += (sDlg, aDlg) =>
                    {
                        var existingDlg = window as UCAddDriveWindow;
                        dialogResult = existingDlg != null && existingDlg.Result;
                        isDialogClosed = true;
                    };
                }
                SystemWindows.GlobalActivate(window);
            }

            // Polls on a pool thread every 250 ms, leaving the UI thread free to run the dialog
            // and raise Closed.
            await Task.Run(() =>
            {
                while (!isDialogClosed)
                {
                    Thread.Sleep(TimeSpan.FromMilliseconds(250));
                }
            });
            return dialogResult;
        }
    }
}
