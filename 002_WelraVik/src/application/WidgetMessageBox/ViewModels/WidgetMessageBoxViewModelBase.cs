/*
 * Shared bindable text and commands for widget message boxes, with defaults for the title, action
 * and cancel text and a visible cancel button. The visibility of the checkbox, help text and
 * learn-more link is derived from whether their text is non-empty. The properties raise no change
 * notifications, so values set after binding may not reach the view.
 */
using Common;
using WelraVik.Properties;
using System.Windows;
using System.Windows.Input;

namespace WelraVik.application.WidgetMessageBox.ViewModels
{
    public abstract class WidgetMessageBoxViewModelBase
    {
        public virtual string Title { get; protected set; } = Resources.ApplicationName;

        public virtual string Message { get; protected set; }
        
        public virtual string CheckboxText { get; protected set; }

        /// <summary>
        /// Null or empty text hides the checkbox; subclasses only set CheckboxText to show it.
        /// </summary>
        public virtual bool IsCheckboxVisible => !string.IsNullOrEmpty(CheckboxText);

        public virtual bool IsCheckboxChecked { get; set; }

        public virtual string NeedHelpText { get; protected set; }

        public virtual bool IsNeedHelpTextVisible => !string.IsNullOrEmpty(NeedHelpText);

        public virtual string LearnMoreText { get; set; }

        public virtual bool IsLearnMoreVisible => !string.IsNullOrEmpty(LearnMoreText);

        public virtual string MessageHeading { get; protected set; }

        public virtual string CancelText { get; protected set; } = Resources.Cancel_Text;

        public virtual string ActionText { get; protected set; } = Resources.OK_Text;

        public virtual bool IsCancelVisible { get; protected set; } = true;

        public virtual ICommand CancelCommand { get; protected set; }

        public virtual ICommand ActionCommand { get; protected set; }
        /// <summary>
        /// The get-only auto-property can only be set in this class's constructor, which sets
        /// nothing, so it stays null unless a subclass overrides it.
        /// </summary>
        public virtual ICommand LearnMoreCommand { get; }    
    }
}
