/*
 * Builds a real folder picker through its dialog and checks which folders may be picked, the
 * starting selection and how the picked path reaches the dialog. The folders come from an
 * in-memory table instead of a drive. PickerFactory keeps the picker that the dialog asks for, so
 * the test can reach it. The picker gets its single drive item from Structure. Table answers each
 * folder's children by looking up its path in Folders and building tree items through the shared
 * factory and selection validators. The remaining tests call the new-folder validator and the
 * create-folder dialog directly; one of them works in a temporary directory that a finally block
 * removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Common.Dialog;
using Common.ObserverPattern;
using FluentResults;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.Common.DTOs;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker;
using WelraVik.application.FolderPicker.Commands;
using WelraVik.application.FolderPicker.Errors;
using WelraVik.application.FolderPicker.Factories;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.FolderPicker.Services;
using WelraVik.application.FolderPicker.Validators;
using WelraVik.application.FolderPicker.ViewModels;
using WelraVik.application.FolderPicker.ViewModels.CreateNewFolderViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using WelraVik.IPC.Models;
using Xunit;

namespace Tests.Drives
{
    /// <summary>
    /// The folder picker over a drive X: whose folders are listed from a table: what may be
    /// picked, the initial selection, handing the pick to the dialog and new folders.
    /// </summary>
    public class FolderPickerTests
    {
        /// <summary>
        /// Keyed by parent path with no trailing separator, where "X:" is the drive root. A path
        /// absent from the table has no children, because Table then returns an empty list. The
        /// second child of Private is the only entry given read-only permission, and the test
        /// expects it to be unselectable.
        /// </summary>
        private static readonly Dictionary<string, DirectoryDTO[]> Folders = new Dictionary<string, DirectoryDTO[]>
        {
            ["X:"] = new[] { new DirectoryDTO("Private", @"X:\Private"), new DirectoryDTO("Shared", @"X:\Shared") },
            [@"X:\Private"] = new[] { new DirectoryDTO("ann", @"X:\Private\ann"), new DirectoryDTO("Read only", @"X:\Private\Read only", FolderPermission.R) },
            [@"X:\Shared"] = new[] { new DirectoryDTO("Team", @"X:\Shared\Team") },
        };

        [Fact]
        public async Task ThePickerStartsAtTheUsersPrivateFolderAndHandsThePickedPathToTheDialog()
        {
            // The picker's factory and its create-folder dialog share this one notification view
            // model, so a warning from either shows up here.
            var notification = new FolderPickerNotificationViewModel();
            // Stays null until the dialog calls the factory. The next statement that uses picker
            // is the await below, so the test relies on the dialog's constructor building the
            // picker.
            FolderPickerViewModel picker = null;
            var dialog = new FolderPickerDialogViewModel("Docs", new PickerFactory(parameters => picker = Picker(parameters, notification)), null);
            // Records each DialogResult the dialog raises; by the end exactly one close with true
            // is expected.
            var closed = new List<bool?>();
            dialog.CloseRequested += (_, e) => closed.Add(e.DialogResult);

            // Waits for the tree to load and the initial folder to be selected. Structure and
            // Table return completed tasks, so nothing waits on real I/O.
            await picker.Initialization;
            // Single fails unless Structure produced exactly one root item.
            var drive = (ConnectedDriveViewModel)picker.TreeItems.Single();
            // Children keep the table's order, so Private is at index 0 and Shared at index 1.
            var privateRoot = (ExpandableTreeItemViewModel)drive.Children[0];
            var shared = drive.Children[1];

            Assert.IsType<SelecteableNotConnectableFolderViewModel>(privateRoot);
            Assert.IsType<UnselectableFolderViewModel>(shared);
            // Index 1 under Private is the entry the table marks read-only.
            Assert.IsType<UnselectableFolderViewModel>(privateRoot.Children[1]);
            // The picker is expected to start on the first child of Private, with the drive and
            // Private both expanded so it is visible.
            Assert.Equal(@"X:\Private\ann", picker.SelectedFolder.Path);
            Assert.True(drive.IsExpanded && privateRoot.IsExpanded);

            ((SelecteableFolderViewModel)privateRoot).IsSelected = true;
            Assert.False(picker.CanProceed);
            Assert.Equal("The shared root folder cannot be selected.", picker.ProceedCommandBlockedTooltip);
            // Trying to select Shared is expected to raise a warning on the shared notification
            // rather than select it.
            shared.TryToSelectCommand.Execute(null);
            Assert.Equal(ActionMessageType.Warning, notification.MessageType);

            // Clears the Private root before selecting its child, so only one folder is marked
            // selected when proceeding.
            picker.SelectedFolder.IsSelected = false;
            ((SelecteableFolderViewModel)privateRoot.Children[0]).IsSelected = true;
            // Proceeding should copy the selected path into the dialog's SelectedPath and make the
            // dialog close with true.
            picker.ProceedCommand.Execute(null);

            Assert.Equal(@"X:\Private\ann", dialog.SelectedPath);
            Assert.Equal(new bool?[] { true }, closed);
        }

        /// <summary>
        /// A null entry means the validator reports no error; only a folder below a mount point is
        /// accepted.
        /// </summary>
        [Theory]
        [InlineData(null, "No folder has been selected.")]
        [InlineData("Private", "Cannot create folder under /Private folder.")]
        [InlineData("Shared", "Cannot create folder under /Shared folder.")]
        [InlineData("Private/ann", null)]
        public void NoNewFolderGoesDirectlyIntoPrivateOrSharedNorIntoNoFolder(string mountPoint, string refusal)
        {
            // Only the mount point differs between the cases; every other constructor argument is
            // the same in each case.
            var folder = mountPoint == null ? null : new MountPointSelecteableFolderViewModel(mountPoint, "X:", FolderPermission.MOD, null, null, null, CancellationToken.None, null, null);

            // SingleOrDefault expects at most one error and yields null when there is none, which
            // matches the accepted case.
            Assert.Equal(refusal, new AddNewFolderValidator().Validate(folder).Errors.SingleOrDefault()?.Message);
        }

        [Fact]
        public void ANewFolderIsNamedWithinThePathLimitAndCreatedOnce()
        {
            // A Guid in the name keeps parallel or repeated runs from sharing a directory.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "picker-" + Guid.NewGuid())).FullName;
            try
            {
                var notification = new FolderPickerNotificationViewModel();
                var dialog = new CreateNewFolderViewModel(notification, new CreateFolderCommand());
                var results = new List<bool?>();
                dialog.CloseRequested += (_, e) => results.Add(e.DialogResult);
                // With a path limit of 9, the default name is expected to be cut to 9 characters
                // ("New folde") and the too-long message to be shown.
                dialog.Initialize(new SelecteableFolderViewModel("picked", root, FolderPermission.MOD, null, null, null, CancellationToken.None, null, null), 9);

                Assert.Equal("New folde", dialog.NewFolderName);
                Assert.Equal("The folder path is too long.", notification.Message);
                // The padded name is expected to be trimmed, so it creates Reports and closes the
                // dialog once with true. The second attempt with the bare name then finds Reports
                // already there. It records a validation error on NewFolderName and does not close
                // the dialog again.
                dialog.NewFolderName = " Reports ";
                dialog.CreateFolderCommand.Execute(null);
                dialog.NewFolderName = "Reports";
                dialog.CreateFolderCommand.Execute(null);

                Assert.True(Directory.Exists(Path.Combine(root, "Reports")));
                Assert.Equal(new bool?[] { true }, results);
                Assert.True(dialog.HasErrors);
                Assert.Equal(new[] { "A folder named \"Reports\" already exists here." }, dialog.GetErrors(nameof(dialog.NewFolderName)).Cast<string>());
            }
            finally
            {
                // The delete is recursive because Reports was created inside root.
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// A null error means the expected message is FolderNameCannotBeEmptyError's, so a name of
        /// only spaces counts as empty.
        /// </summary>
        [Theory]
        [InlineData("  ", null)]
        [InlineData("a|b", "The folder name contains characters that are not allowed.")]
        public void AFolderNameTheDriveRefusesIsNotCreated(string name, string error)
        {
            var notification = new FolderPickerNotificationViewModel();
            var dialog = new CreateNewFolderViewModel(notification, new CreateFolderCommand());
            // This parent is never created, and the final assertion checks that a refused name
            // leaves no directory behind.
            var parent = Path.Combine(Path.GetTempPath(), "picker-" + Guid.NewGuid());
            // A limit of 255 keeps path length from being the reason for refusal.
            dialog.Initialize(new SelecteableFolderViewModel("picked", parent, FolderPermission.MOD, null, null, null, CancellationToken.None, null, null), 255);

            dialog.NewFolderName = name;
            dialog.CreateFolderCommand.Execute(null);

            Assert.Equal(error ?? new FolderNameCannotBeEmptyError().Message, notification.Message);
            Assert.False(Directory.Exists(parent));
        }

        /// <summary>The picker as its factory builds it, over the table of folders instead of the drive.</summary>
        private static FolderPickerViewModel Picker(FolderPickerViewModelCreateParameters parameters, FolderPickerNotificationViewModel notification)
        {
            // DriveQueries answers every drive query for the validators, so they see no cloud
            // mount point and no connected folders in Shared.
            var validators = new IFolderSelectionValidator[]
            {
                new CannotSelectSharedFolderSelectionValidator(new DriveQueries(), new DriveQueries()),
                new CannotSelectPrivateSharedRootSelectionValidator(new DriveQueries()),
                new CannotSelectFolderInsufficientPermissionsSelectionValidator()
            };
            // The same queue goes to the folder factory and to the drive item Structure builds.
            var taskQueue = new TaskQueue(2);
            var factory = new SharedPrivateFactory(validators, notification, new NoSubfolders(), taskQueue, new AsyncActionThreadPool(0));
            // Structure builds its drive over a Table that uses the same factory, so every level
            // of the tree comes from Folders.
            return new FolderPickerViewModel(parameters, new Structure(new Table(factory), taskQueue), new CreateNewFolderViewModel(notification, new CreateFolderCommand()),
                new AddNewFolderValidator(), new FolderNameLengthCalculator(), new UsersPrivateInitialFolderSelector(), notification, null);
        }

        /// <summary>
        /// Adapts a delegate to the factory interface, which lets the test keep the instance the
        /// dialog creates.
        /// </summary>
        private class PickerFactory : IFactory<FolderPickerViewModel, FolderPickerViewModelCreateParameters>
        {
            private readonly Func<FolderPickerViewModelCreateParameters, FolderPickerViewModel> _mCreate;

            public PickerFactory(Func<FolderPickerViewModelCreateParameters, FolderPickerViewModel> create) => _mCreate = create;

            public FolderPickerViewModel Create(FolderPickerViewModelCreateParameters parameters) => _mCreate(parameters);
        }

        private class Structure : IGetFolderStructureQuery
        {
            private readonly IGetChildFoldersQuery _mRootFolders;
            private readonly TaskQueue _mTaskQueue;

            public Structure(IGetChildFoldersQuery rootFolders, TaskQueue taskQueue)
            {
                _mRootFolders = rootFolders;
                _mTaskQueue = taskQueue;
            }

            /// <summary>
            /// Returns a completed task holding one connected drive, and passes the caller's
            /// observer and cancellation token through to it.
            /// </summary>
            public Task<Result<IReadOnlyCollection<TreeItemViewModel>>> Get(IObserver observer, CancellationToken cancellationToken) =>
                Task.FromResult(Result.Ok<IReadOnlyCollection<TreeItemViewModel>>(new TreeItemViewModel[]
                {
                    new ConnectedDriveViewModel("Work (X:)", "X:", "Ann", true, _mRootFolders, new NoSubfolders(), observer, cancellationToken, _mTaskQueue, null)
                }));
        }

        private class Table : IGetChildFoldersQuery
        {
            private readonly IFactory<TreeItemViewModel, FolderCreateParameters> _mFactory;

            public Table(IFactory<TreeItemViewModel, FolderCreateParameters> factory) => _mFactory = factory;

            /// <summary>
            /// Each child is built with this Table as its child query, so expanding any folder
            /// comes back here with that folder's path. ToList builds the items immediately instead
            /// of on each enumeration.
            /// </summary>
            public Task<Result<IReadOnlyCollection<TreeItemViewModel>>> Get(string parentFolderPath, IObserver observer, CancellationToken cancellationToken) =>
                Task.FromResult(Result.Ok<IReadOnlyCollection<TreeItemViewModel>>(
                    (Folders.TryGetValue(parentFolderPath, out var folders) ? folders : new DirectoryDTO[0])
                    .Select(folder => _mFactory.Create(new FolderCreateParameters(folder, this, observer, cancellationToken))).ToList()));
        }

        /// <summary>Drive X: is not mounted at a cloud folder and keeps connected folders out of Shared.</summary>
        private class DriveQueries : IGetDriveMountingPointQuery, IGetDriveConnectedFoldersInSharedQuery
        {
            /// <summary>
            /// No mount point for any path.
            /// </summary>
            string IGetDriveMountingPointQuery.Get(string path) => null;

            /// <summary>
            /// No connected folders in Shared for any path.
            /// </summary>
            bool IGetDriveConnectedFoldersInSharedQuery.Get(string path) => false;
        }

        private class NoSubfolders : IGetContainsSubdirectoriesQuery
        {
            /// <summary>
            /// Reports no subdirectories for every path, whatever the table holds.
            /// </summary>
            public Result<bool> Get(string rootPath) => Result.Ok(false);
        }
    }
}
