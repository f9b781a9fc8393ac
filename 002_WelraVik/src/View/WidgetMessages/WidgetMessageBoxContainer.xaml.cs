using System.Windows.Controls;
using Common.ViewModel.WidgetMessages;
using WelraVik.ViewModel.WidgetMessages;

namespace WelraVik.View.WidgetMessages
{
    public partial class WidgetMessageBoxContainer : UserControl
    {
        /// <summary>
        /// Host for widget message boxes; all behavior comes from the XAML and its bound view
        /// model.
        /// </summary>
        public WidgetMessageBoxContainer()
        {
            InitializeComponent();
        }
    }
}
