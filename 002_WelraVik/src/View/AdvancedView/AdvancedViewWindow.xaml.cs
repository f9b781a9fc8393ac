using System.Windows;
using WelraVik.application.AdvancedView.ViewModels;

namespace WelraVik.View.AdvancedView
{
    /// <summary>
    /// The advanced view of one drive: its turbo devices, with the view's own action messages and
    /// message boxes. Closing the window ends the view model's refreshes.
    /// </summary>
    internal partial class AdvancedViewWindow : Window
    {
        public AdvancedViewWindow(UCAdvancedViewVM viewModel)
        {
            InitializeComponent();
            viewModel.ViewDispatcher = Dispatcher;
            DataContext = viewModel;
            Closed += (_, _) => viewModel.OnClosed();
        }
    }
}
