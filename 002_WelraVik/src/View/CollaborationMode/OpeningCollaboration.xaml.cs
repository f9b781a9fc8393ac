namespace WelraVik.View.CollaborationMode
{
    /// <summary>
    /// Interaction logic for OpeningCollaboration.xaml
    /// </summary>
    public partial class OpeningCollaboration
    {
        /// <summary>
        /// Loads the XAML-defined content; no code-behind logic.
        /// </summary>
        public OpeningCollaboration()
        {
            InitializeComponent();
        }
    }
}
