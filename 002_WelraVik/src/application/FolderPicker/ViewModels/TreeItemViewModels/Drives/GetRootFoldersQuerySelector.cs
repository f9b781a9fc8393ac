/*
 * Chooses the root-folder query for a drive. The private/shared folders query is used when no
 * mount point is given, and the mount point folder query is used otherwise.
 */
using WelraVik.application.FolderPicker.Queries;
using WelraVik.FileUtils.Queries;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives
{
    public class GetRootFoldersQuerySelector : IGetRootFoldersQuerySelector
    {
        private readonly GetPrivateSharedFoldersQuery _mGetPrivateSharedFoldersQuery;
        private readonly GetMountPointFolderQuery _mGetMountPointFolderQuery;

        public GetRootFoldersQuerySelector(GetPrivateSharedFoldersQuery getPrivateSharedFoldersQuery, GetMountPointFolderQuery getMountPointFolderQuery)
        {
            _mGetPrivateSharedFoldersQuery = getPrivateSharedFoldersQuery ?? throw new System.ArgumentNullException(nameof(getPrivateSharedFoldersQuery));
            _mGetMountPointFolderQuery = getMountPointFolderQuery ?? throw new System.ArgumentNullException(nameof(getMountPointFolderQuery));
        }

        public IGetChildFoldersQuery Select(string mountPoint)
        {
            // A null mount point and an empty one are treated alike, and both select the
            // private/shared folders query.
            return string.IsNullOrEmpty(mountPoint)
                ? (IGetChildFoldersQuery)_mGetPrivateSharedFoldersQuery
                : _mGetMountPointFolderQuery;
        }
    }
}
