/*
 * Defines the result of a Cysavik action, and a struct that carries that result together with a
 * reference ID, a file name and a multiple-files flag.
 */
using System.ComponentModel;

namespace WelraVik.IPC.Models
{
    public enum CysavikActionEnumResult
    {
        [Description("clicked_away")]
        ClickedAway,
        /// <summary>
        /// This Description differs from the member name, so code that reads descriptions sees
        /// "action_executed" and not "success".
        /// </summary>
        [Description("action_executed")]
        Success,
        [Description("action_execution_failure")]
        ExecutionError,
        [Description("unsupported_action")]
        Unsupported,
    
        [Description("no_internet")]
        NoInternet,
        [Description("unlock_permission_denied")]
        UnlockPermissionDenied,
    }

    public struct CysavikActionsResult
    {
        public CysavikActionEnumResult result;
        public string referenceID;
        public string fileName;
        public bool isMultipleFilesForbidden;
    }
}
