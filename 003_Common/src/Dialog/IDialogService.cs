/*
 * Contract for showing dialogs driven by view models, plus simple message boxes. Callers register
 * a mapping from view model to view, then show that view modally, modelessly, or modelessly with a
 * time limit.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Common.Dialog
{
    public interface IDialogService
    {
        void Register<TViewModel, TView>()
            where TViewModel : IDialogRequestClose
            where TView : IDialog;

        bool? ShowDialog<TViewModel>(TViewModel viewModel)
            where TViewModel : IDialogRequestClose;

        Task<bool?> ShowNoBlockingDialog<TViewModel>(TViewModel viewModel)
            where TViewModel : IDialogRequestClose;

        /// <summary>
        /// In DialogService this completes with the dialog result, or throws TimeoutException once
        /// the dialog has closed if it was still open when the timeout elapsed.
        /// </summary>
        Task<bool?> ShowNoBlockingDialogWithTimeout<TViewModel>(TViewModel viewModel, TimeSpan timeout)
            where TViewModel : IDialogRequestClose;

        void ShowDialog(string message, string caption, MessageBoxImage icon);
        void ShowTopMostDialog(string message, string caption, MessageBoxImage icon);

        bool? ShowDialog(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon,
            MessageBoxResult defaultResult);

        bool? ShowTopMostDialog(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon,
            MessageBoxResult defaultResult);
    }
}
