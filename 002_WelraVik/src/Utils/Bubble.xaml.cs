/*
 * Carries a UI message's title, text, link to open on click, and whether it is shown as a dialog.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography;
using WelraVik.ViewModel;

namespace WelraVik.Utils
{
    class PostUIMessageData
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string UrlOnClick { get; set; }
        public bool IsDialog { get; set; }
    }
}
