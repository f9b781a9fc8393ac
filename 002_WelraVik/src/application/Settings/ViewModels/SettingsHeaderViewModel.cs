/*
 * Holds a header string, set once at construction, for a settings tab to show.
 */
namespace WelraVik.application.Settings.ViewModels
{
    public class SettingsHeaderViewModel
    {
        public SettingsHeaderViewModel(string header)
        {
            Header = header;
        }

        public string Header { get; }
    }
}
