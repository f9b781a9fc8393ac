/*
 * Hosts the what's-new onboarding view, bound to the view model passed to the constructor. The
 * Done button sets IsDoneClicked on that view model before closing, and any close, however it
 * starts, first runs the view model's CloseWindowCommand with the window as parameter.
 */
using System.Windows;
using WelraVik.Onboarding.WhatsNewOnboardingViewModels;

namespace WelraVik.View.Onboardings.WhatsNewOnboarding
{
    /// <summary>
    /// Interaction logic for WhatsNewOnboardingWindow.xaml
    /// </summary>
    public partial class WhatsNewOnboardingWindow : Window
    {
        private WhatsNewOnboardingVM _mVm;

        public WhatsNewOnboardingWindow(WhatsNewOnboardingVM mVm)
        {
            InitializeComponent();
            _mVm = mVm;
            DataContext = _mVm;
        }
        
        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {
            _mVm.IsDoneClicked = true;
            Close();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            _mVm.CloseWindowCommand.Execute(this);
            base.OnClosing(e);
        }
    }
}
