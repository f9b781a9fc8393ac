namespace WelraVik.View.CollaborationMode.OpeningCollaborationSteps
{
    /// <summary>
    /// Interaction logic for ProcessingFileStep.xaml
    /// </summary>
    public partial class ProcessingFileStep
    {
        /// <summary>
        /// Loads the XAML for this step; no logic of its own.
        /// </summary>
        public ProcessingFileStep()
        {
            InitializeComponent();
        }
    }
}
