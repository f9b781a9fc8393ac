namespace WelraVik.View.Drives
{
    /// <summary>
    /// Interaction logic for UCConfigureDriveControl.xaml
    /// </summary>
    public partial class UCConfigureDriveControl
    {
        /// <summary>
        /// Loads the XAML-defined control; this class has no logic beyond that.
        /// </summary>
        public UCConfigureDriveControl()
        {
            InitializeComponent();
        }
    }
}
