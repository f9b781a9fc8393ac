namespace WelraVik.View.Drives
{
    /// <summary>
    /// Interaction logic for UCConfigureDriveContent.xaml
    /// </summary>
    public partial class UCConfigureDriveContent
    {
        /// <summary>
        /// Loads the XAML-defined content; this class has no logic beyond that.
        /// </summary>
        public UCConfigureDriveContent()
        {
            InitializeComponent();
        }
    }
}
