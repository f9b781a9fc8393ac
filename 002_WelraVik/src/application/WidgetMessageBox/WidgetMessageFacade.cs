using System;
using System.Threading.Tasks;

namespace WelraVik.application.WidgetMessageBox
{
    /// <summary>
    /// Shows a message box in its owner and completes with the result the box closes with. The
    /// box is hidden on close unless another one has replaced it meanwhile.
    /// </summary>
    public class WidgetMessageFacade : IWidgetMessageFacade
    {
        private readonly IWidgetMessageBoxOwner _mWidgetMessageBoxOwner;

        public WidgetMessageFacade(IWidgetMessageBoxOwner widgetMessageBoxOwner)
        {
            _mWidgetMessageBoxOwner = widgetMessageBoxOwner ?? throw new ArgumentNullException(nameof(widgetMessageBoxOwner));
        }

        public async Task<TResult> ShowMessageBox<TViewModel, TResult>(TViewModel viewModel) where TViewModel : IWidgetMessageRequestClose<TResult>
        {
            var closed = new TaskCompletionSource<TResult>();
            EventHandler<WidgetMessageCloseRequestedEventArgs<TResult>> onCloseRequested = (_, e) => closed.TrySetResult(e.Result);
            viewModel.CloseRequested += onCloseRequested;

            _mWidgetMessageBoxOwner.WidgetMessageBoxViewModel = viewModel;
            _mWidgetMessageBoxOwner.ShowWidgetMessageBox();
            try
            {
                return await closed.Task;
            }
            finally
            {
                viewModel.CloseRequested -= onCloseRequested;
                if (ReferenceEquals(_mWidgetMessageBoxOwner.WidgetMessageBoxViewModel, viewModel))
                {
                    _mWidgetMessageBoxOwner.HideWidgetMessageBox();
                }
            }
        }
    }
}
