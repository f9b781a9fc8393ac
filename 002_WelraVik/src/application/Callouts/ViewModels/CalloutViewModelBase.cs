/*
 * Base for callout view models: a settable message and a learn-more command.
 */
using System.Windows.Input;

namespace WelraVik.application.Callouts.ViewModels
{
    public abstract class CalloutViewModelBase
    {
        public string Message { get; set; }

        public ICommand LearnMoreCommand { get; set; }
    }
}
