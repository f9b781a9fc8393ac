/*
 * Raises NewFolderCreated with CreatedFolderEventArgs and is IDisposable, so whoever holds one
 * should dispose it.
 */
using System;

namespace WelraVik.application.FolderPicker.CollectionWatcher
{
    public interface IFolderPickerCollectionWatcher : IDisposable
    {
        event EventHandler<CreatedFolderEventArgs> NewFolderCreated;
    }
}
