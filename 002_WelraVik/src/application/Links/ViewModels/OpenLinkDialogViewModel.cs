/*
 * View model for a dialog that asks whether to open a linked document or its folder. Both commands
 * close the dialog by raising CloseRequested: true for the file choice and false for the folder
 * choice. The host reads SaveSetting after the dialog closes. The constructor rejects a null or
 * empty document name, path or drive label with ArgumentException, so all three are set once
 * construction succeeds.
 */
using System;
using System.Windows.Input;
using Common;
using Common.Dialog;
using WelraVik.Properties;

namespace WelraVik.application.Links.ViewModels
{
    public class OpenLinkDialogViewModel : IDialogRequestClose
    {
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        public OpenLinkDialogViewModel(string documentName, string documentPath, string driveLabel)
        {
            if (string.IsNullOrEmpty(documentName))
            {
                throw new ArgumentException($"'{nameof(documentName)}' cannot be null or empty", nameof(documentName));
            }

            if (string.IsNullOrEmpty(documentPath))
            {
                throw new ArgumentException($"'{nameof(documentPath)}' cannot be null or empty", nameof(documentPath));
            }

            if (string.IsNullOrEmpty(driveLabel))
            {
                throw new ArgumentException($"'{nameof(driveLabel)}' cannot be null or empty", nameof(driveLabel));
            }

            DocumentName = documentName;
            DocumentPath = documentPath;
            DriveLabel = driveLabel;
        }



        public string DocumentName { get; protected set; }


        public string DocumentPath { get; protected set; }

        /// <summary>
        /// Each read of this property builds a new RelayCommand whose can-execute check always
        /// returns true.
        /// </summary>
        public ICommand OpenFileCommand => new RelayCommand(o => true,
            o =>
            {
                OpenFile();
            });

        private void OpenFile()
        {
            // If no handler is attached, the null-conditional call does nothing and the dialog
            // stays open.
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true));
        }

        public ICommand OpenFolderCommand => new RelayCommand(o => true,
            o =>
            {
                OpenFolder();
            });

        private void OpenFolder()
        {
            // Passing false here is the only thing that tells the folder choice apart from the
            // file choice.
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(false));
        }

        public bool SaveSetting { get; set; }

        public string SaveSettingText
        {
            get
            {
                // The drive label fills the placeholder in the localized checkbox text, so the
                // text is rebuilt on each read.
                return string.Format(Resources.OpenLinkDialogCheckbox_Text, DriveLabel);
            }
        }

        public string DriveLabel { get; }
    }
}
