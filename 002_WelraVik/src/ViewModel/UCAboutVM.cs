/*
 * Supplies an About view with a version line and a command that opens an acknowledgements page in
 * the browser. InitData fetches version data asynchronously and formats it. It stores the result
 * in a private property whose setter notifies bindings of VersionText. Until then, VersionText
 * shows a generic resource text.
 */
using Common;
using WelraVik.IPC;
using WelraVik.Properties;
using WelraVik.Utils;
using System.Diagnostics;
using System.Windows.Input;

namespace WelraVik.ViewModel
{
    internal class UCAboutVM : ObservableObject
    {
        private const string AcknowledgementsUrl = "https://helpdesk.example/hc/en-us/articles/360007071732";

        private string _mVersionString;
        private ICommand _mAcknowledgementsCommand;

        private string VersionString
        {
            get => _mVersionString;
            set
            {
                _mVersionString = value;
                // VersionText is computed, so without this notification bound views would keep
                // showing the old text.
                OnPropertiesChanged(nameof(VersionText));
            }
        }

        public string VersionText => GetVersionText();

        public ICommand AcknowledgementsCommand
            => _mAcknowledgementsCommand ?? (_mAcknowledgementsCommand = new RelayCommand(o => true, ExecuteAcknowledgementsCommand));

        private void ExecuteAcknowledgementsCommand(object obj)
        {
            ProcessUtils.StartBrowserProcess(AcknowledgementsUrl);
        }

        private string GetVersionText()
        {
            // The generic text covers an empty version, for example before InitData has finished.
            return string.IsNullOrWhiteSpace(VersionString)
                ? Resources.AboutDesktopApp_Text
                : string.Format(Resources.AboutVersionFormat_Text, VersionString);
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or know when VersionText has
        /// changed.
        /// </summary>
        public virtual async void InitData()
        {
            var versionData = await WELNOVELCommands.GetVersionData();
            // If either part is missing, the fallback text stays.
            if (versionData.Version == null || versionData.TargetType == null)
            {
                return;
            }

            var version = versionData.Version;
            var versionText =
                $"{version.Major}.{version.Minor}.{version.Patch}_{version.Build}";

            var targetType = versionData.TargetType.Type;
            if ((targetType == EDTargetType.QA) ||
                (targetType == EDTargetType.Staging))
            {
                // Only QA and staging targets append the target's text in parentheses.
                VersionString = $"{versionText} ({versionData.TargetType.Text})";
            }
            else
            {
                VersionString = versionText;
            }
        }

        [Conditional("DEBUG")]
        [Conditional("CYSAVIK_TARGET_QA")]
        [Conditional("CYSAVIK_TARGET_STAGING")]
        public void InitDesignData()
        {
            VersionString = "3.0.0_20065";
        }
    }
}
