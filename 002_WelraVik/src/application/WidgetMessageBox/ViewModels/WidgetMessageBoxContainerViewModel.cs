/*
 * Host state for an in-widget message box: it holds the current box view model and an open flag.
 * Both raise property-change notifications so bound views update. Show and Hide only flip the
 * flag, so the view model must be set separately before showing.
 */
using Common;

namespace WelraVik.application.WidgetMessageBox.ViewModels
{
    public class WidgetMessageBoxContainerViewModel : ObservableObject, IWidgetMessageBoxOwner
    {
        private bool isWidgetMessageBoxOpen;
        private IWidgetMessageRequestClose widgetMessageBoxViewModel;
        public bool IsWidgetMessageBoxOpen
        {
            get
            {
                return isWidgetMessageBoxOpen;
            }
            set
            {
                isWidgetMessageBoxOpen = value;
                OnPropertyChanged(nameof(IsWidgetMessageBoxOpen));
            }
        }

        public IWidgetMessageRequestClose WidgetMessageBoxViewModel
        {
            get 
            {
                return widgetMessageBoxViewModel; 
            }
            set 
            {
                widgetMessageBoxViewModel = value;
                OnPropertyChanged(nameof(WidgetMessageBoxViewModel));
            }
        }

        /// <summary>
        /// Leaves WidgetMessageBoxViewModel in place; only the open flag is cleared.
        /// </summary>
        public void HideWidgetMessageBox()
        {
            IsWidgetMessageBoxOpen = false;
        }

        public void ShowWidgetMessageBox()
        {
            IsWidgetMessageBoxOpen = true;
        }

    }
}
