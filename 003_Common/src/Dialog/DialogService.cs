/*
 * Maps view model types to view types and shows the registered view for a given view model, either
 * modally or modelessly. The view model becomes the view's DataContext, and the window passed to
 * the constructor becomes its owner. Register must run before any Show call for that view model
 * type, because the Show methods index Mappings directly. The view model ends a dialog by raising
 * CloseRequested, and each Show method hooks that event to capture the result and close the view.
 * The remaining methods wrap MessageBox and turn its result into a nullable bool. Each newly
 * constructed service replaces the one returned by Instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Common.Dialog
{
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Holds the most recently constructed service, because the constructor overwrites it every
        /// time.
        /// </summary>
        private static volatile DialogService instance;

        private readonly Window owner;

        public static DialogService Instance
        {
            get { return instance; }
        }

        public DialogService(Window owner)
        {
            this.owner = owner;
            Mappings = new Dictionary<Type, Type>();
            instance = this;
        }

        public IDictionary<Type, Type> Mappings { get; }

        public void Register<TViewModel, TView>()
            where TViewModel : IDialogRequestClose
            where TView : IDialog
        {
            // A view model type can map to one view only, so a second Register for the same type
            // throws instead of replacing the view.
            if (Mappings.ContainsKey(typeof(TViewModel)))
            {
                throw new ArgumentException($"Type {typeof(TViewModel)} is already mapped to type {typeof(TView)}");
            }

            Mappings.Add(typeof(TViewModel), typeof(TView));
        }

        public bool? ShowDialog<TViewModel>(TViewModel viewModel)
            where TViewModel : IDialogRequestClose
        {
            bool? realResult = default;
            // Indexing throws KeyNotFoundException when TViewModel was never registered.
            Type viewType = Mappings[typeof(TViewModel)];
            // The view type needs a public parameterless constructor for Activator.CreateInstance.
            IDialog dialog = (IDialog)Activator.CreateInstance(viewType);
            // Declared as null first so the lambda can refer to itself and unsubscribe on the
            // first close request.
            EventHandler<DialogCloseRequestedEventArgs> handler = null;
            handler = (sender, e) =>
                      {
                          viewModel.CloseRequested -= handler;
                          // A non-null result is recorded and assigned to the view's DialogResult,
                          // which closes a WPF Window shown modally. A null result closes the view
                          // directly and leaves the returned value null.
                          if (e.DialogResult != null)
                          {
                              realResult = e.DialogResult;
                              dialog.DialogResult = e.DialogResult;
                          }
                          else
                          {
                              dialog.Close();
                          }
                      };

            viewModel.CloseRequested += handler;
            dialog.DataContext = viewModel;
            dialog.Owner = owner;
            // Blocks until the view closes. Its own return value is ignored, so a close without
            // any close request, such as from the title bar, returns null.
            dialog.ShowDialog();
            return realResult;
        }

        public async Task<bool?> ShowNoBlockingDialog<TViewModel>(TViewModel viewModel)
            where TViewModel : IDialogRequestClose
        {
            bool? realResult = default;
            Type viewType = Mappings[typeof(TViewModel)];
            object dialogCandidate = Activator.CreateInstance(viewType);
            // Modeless display needs Show, IsClosing and Closed, so a view that only implements
            // IDialog is rejected before any event is hooked.
            if (dialogCandidate is not INoBlockingDialog dialog)
            {
                throw new ArgumentException($"View {viewType} does not implement {nameof(INoBlockingDialog)}");
            }

            EventHandler<DialogCloseRequestedEventArgs> closeRequestedHandler = null;
            EventHandler dialogClosedHandler = null;
            realResult = default;
            // Starts at zero so WaitAsync stays pending until the Closed handler releases it.
            SemaphoreSlim isDialogClosedWaitHandle = new SemaphoreSlim(0);
            closeRequestedHandler =
                (mSender, e) =>
                {
                    viewModel.CloseRequested -= closeRequestedHandler;
                    // Unlike the modal path, a null result is stored as well. The awaiting method
                    // returns only when the view's Closed event fires, not when this handler runs.
                    realResult = e.DialogResult;
                    // Skips Close when the view is already closing, for example when the request
                    // is raised during a close the user started.
                    if (!dialog.IsClosing)
                    {
                        dialog.Close();
                    }
                };

            dialogClosedHandler =
                (mSender, e) =>
                {
                    isDialogClosedWaitHandle.Release();
                };

            viewModel.CloseRequested += closeRequestedHandler;
            dialog.Closed += dialogClosedHandler;
            dialog.DataContext = viewModel;
            dialog.Owner = owner;
            dialog.Show();
            // Awaiting frees the calling thread instead of blocking it. The method resumes after
            // Closed fires and returns the result stored by the close request, or null if none
            // came.
            await isDialogClosedWaitHandle.WaitAsync();
            return realResult;
        }

        public async Task<bool?> ShowNoBlockingDialogWithTimeout<TViewModel>(TViewModel viewModel, TimeSpan timeout)
            where TViewModel : IDialogRequestClose
        {
            bool? realResult = default;
            Type viewType = Mappings[typeof(TViewModel)];
            object dialogCandidate = Activator.CreateInstance(viewType);
            if (dialogCandidate is not INoBlockingDialog dialog)
            {
                throw new ArgumentException($"View {viewType} does not implement {nameof(INoBlockingDialog)}");
            }

            EventHandler<DialogCloseRequestedEventArgs> closeRequestedHandler = null;
            EventHandler dialogClosedHandler = null;
            realResult = default;
            SemaphoreSlim isDialogClosedWaitHandle = new SemaphoreSlim(0);
            closeRequestedHandler =
                (mSender, e) =>
                {
                    viewModel.CloseRequested -= closeRequestedHandler;
                    realResult = e.DialogResult;
                    if (!dialog.IsClosing)
                    {
                        dialog.Close();
                    }
                };

            dialogClosedHandler =
                (mSender, e) =>
                {
                    isDialogClosedWaitHandle.Release();
                };

            viewModel.CloseRequested += closeRequestedHandler;
            dialog.Closed += dialogClosedHandler;
            dialog.DataContext = viewModel;
            dialog.Owner = owner;
            dialog.Show();
            CancellationTokenSource timeoutCancellationSource = new CancellationTokenSource();
            Task closingTask = isDialogClosedWaitHandle.WaitAsync();
            // Races the close against the timeout. Example: with a 5 second timeout, a close
            // request at 2 seconds returns its result and cancels the delay. If nothing closes the
            // dialog by 5 seconds, the method closes it and throws TimeoutException.
            if (await Task.WhenAny(closingTask, Task.Delay(timeout, timeoutCancellationSource.Token)) == closingTask)
            {
                // isDialogClosedWaitHandle won and Task.Delay still in progress - cancel it
                timeoutCancellationSource.Cancel();
            }
            else
            {
                // Task.Delay won - stop waiting and close the dialog
                viewModel.CloseRequested -= closeRequestedHandler;
                // The close-request handler was removed just before this point, so closing here
                // records no result.
                if (!dialog.IsClosing)
                {
                    dialog.Close();
                }
                // Ensure the dialog is closed
                await closingTask;
                // The exception is thrown only after Closed has fired, so the caller never sees it
                // while the view is still open.
                throw new TimeoutException();
            }
            return realResult;
        }

        /// <summary>
        /// Shows an OK-only message box owned by the main window and discards its result.
        /// </summary>
        public void ShowDialog(string message, string caption, MessageBoxImage icon)
        {
            MessageBox.Show(owner, message, caption, MessageBoxButton.OK, icon);
        }

        /// <summary>
        /// Has no owner window and uses ServiceNotification, which places the box on the active
        /// desktop.
        /// </summary>
        public void ShowTopMostDialog(string message, string caption, MessageBoxImage icon)
        {
            MessageBox.Show(message, caption, MessageBoxButton.OK, icon, MessageBoxResult.OK,
                MessageBoxOptions.ServiceNotification);
        }

        public bool? ShowDialog(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon,
            MessageBoxResult defaultResult)
        {
            MessageBoxResult dialogResult = MessageBox.Show(owner, message, caption, buttons, icon, defaultResult);
            return DialogResultAsBool(dialogResult);
        }

        public bool? ShowTopMostDialog(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon,
            MessageBoxResult defaultResult)
        {
            MessageBoxResult dialogResult = MessageBox.Show(message, caption, buttons, icon, defaultResult,
                MessageBoxOptions.ServiceNotification);
            return DialogResultAsBool(dialogResult);
        }

        /// <summary>
        /// Maps OK and Yes to true and No to false. Cancel, None and any other value map to null,
        /// so choosing Cancel in a YesNoCancel box returns null, the same as None.
        /// </summary>
        private bool? DialogResultAsBool(MessageBoxResult dialogResult)
        {
            switch (dialogResult)
            {
                case MessageBoxResult.None:
                    return null;

                case MessageBoxResult.OK:
                    return true;

                case MessageBoxResult.Cancel:
                    return null;

                case MessageBoxResult.Yes:
                    return true;

                case MessageBoxResult.No:
                    return false;

                default:
                    return null;
            }
        }
    }
}
