/*
 * Holds the current message box view model, shows and hides it, reports whether it is open and
 * raises property-change notifications.
 */
using System.ComponentModel;

namespace WelraVik.application.WidgetMessageBox
{
    public interface IWidgetMessageBoxOwner : INotifyPropertyChanged
    {
        IWidgetMessageRequestClose WidgetMessageBoxViewModel { get; set; }
        void ShowWidgetMessageBox();
        void HideWidgetMessageBox();
        bool IsWidgetMessageBoxOpen { get; }
    }
}
