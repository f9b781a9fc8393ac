/*
 * Shows a message box view model and awaits a TResult; the constraint ties that type to the view
 * model's CloseRequested arguments.
 */
using System.Threading.Tasks;

namespace WelraVik.application.WidgetMessageBox
{
    public interface IWidgetMessageFacade
    {
        Task<TResult> ShowMessageBox<TViewModel, TResult>(TViewModel viewModel) where TViewModel : IWidgetMessageRequestClose<TResult>;
    }
}
