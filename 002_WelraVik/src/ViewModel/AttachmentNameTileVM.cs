/*
 * View model for one attachment tile in the contact-support view. It displays the file name taken
 * from the stored path and, when its remove command runs, asks the owning ContactSupportVM to
 * remove this tile.
 */
using Common;
using WelraVik.View;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace WelraVik.ViewModel;

public class AttachmentNameTileVM : ObservableObject
{
    public delegate void RemoveAttachmentEventHandler();
    #region Variables
    private string _mAttachmentPath;
    #endregion

    #region Properties
    public string AttachmentPath { get => _mAttachmentPath; set { _mAttachmentPath = value; OnPropertyChanged("AttachmentPath"); } }
    /// <summary>
    /// Computed on each read from the path, for example logs\a.txt gives a.txt.
    /// </summary>
    public string AttachmentName => Path.GetFileName(_mAttachmentPath);
    public ContactSupportVM SupportWindow { get; set; }
    #endregion

    #region ICommands

    private ICommand _mRemoveAttachmentCommand;
    public ICommand RemoveAttachmentCommand => _mRemoveAttachmentCommand ?? (_mRemoveAttachmentCommand = new RelayCommand(o => true, OnRemoveAttachmentCommand));
    #endregion
    public AttachmentNameTileVM(string attachmentPath, ContactSupportVM supportWindow)
    {
        SupportWindow = supportWindow;
        // Assigns the field directly, so no change notification is raised during construction.
        _mAttachmentPath = attachmentPath;
    }

    #region Command Methods
    private void OnRemoveAttachmentCommand(object obj)
    {
        // Passes this instance so the owner can identify which tile to drop. SupportWindow must be
        // non-null when the command runs.
        SupportWindow.RemoveAttachment(this);
    }
    #endregion
}
