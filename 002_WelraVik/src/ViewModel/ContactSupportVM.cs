using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Common;
using WelraVik.IPC.Queries;

namespace WelraVik.ViewModel;

/// <summary>
/// The contact-support overlay of the main window: the files attached to the request, removed
/// from their tiles, and the close button.
/// </summary>
public class ContactSupportVM : ObservableObject
{
    private ICommand _mCloseCommand;

    public event Action CloseButtonPressed;

    /// <summary>
    /// Sending a request is not part of this program (Core has no command for it), so the
    /// accounts' drives are not read.
    /// </summary>
    public ContactSupportVM(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesQuery)
    {
    }

    public ObservableCollection<AttachmentNameTileVM> Attachments { get; } = new ObservableCollection<AttachmentNameTileVM>();

    public ICommand CloseCommand => _mCloseCommand ?? (_mCloseCommand = new RelayCommand(o => true, o => CloseButtonPressed?.Invoke()));

    public void RemoveAttachment(AttachmentNameTileVM attachment)
    {
        Attachments.Remove(attachment);
    }
}
