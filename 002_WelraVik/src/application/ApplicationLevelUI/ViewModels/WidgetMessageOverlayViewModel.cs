/*
 * Mirrors the owner's IsWidgetMessageBoxOpen as IsVisible and raises a change notification for
 * IsVisible whenever the owner reports that property changed, so a view can show or hide the
 * overlay from this object alone.
 */
using Common;
using WelraVik.application.WidgetMessageBox;
using System.ComponentModel;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class WidgetMessageOverlayViewModel : ObservableObject
    {
        public IWidgetMessageBoxOwner WidgetMessageBoxOwner { get; }

        /// <summary>
        /// The read is null-safe, but the constructor subscribes through the owner, so a null owner
        /// fails at construction.
        /// </summary>
        public bool IsVisible => WidgetMessageBoxOwner?.IsWidgetMessageBoxOpen ?? false;

        public WidgetMessageOverlayViewModel(IWidgetMessageBoxOwner widgetMessageBoxOwner)
        {
            WidgetMessageBoxOwner = widgetMessageBoxOwner;
            WidgetMessageBoxOwner.PropertyChanged += WidgetMessageBoxOwner_PropertyChanged;
        }

        private void WidgetMessageBoxOwner_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Filters by sender and by property name, so only changes to IsWidgetMessageBoxOpen on
            // this owner re-raise IsVisible.
            if (sender == WidgetMessageBoxOwner && e.PropertyName == nameof(WidgetMessageBoxOwner.IsWidgetMessageBoxOpen))
            {
                OnPropertiesChanged(nameof(IsVisible));
            }
        }
    }
}
