/*
 * Automation peer for a TextBlock that reports it as a control element, so it shows in the UI
 * Automation control view and not only the raw view.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace WelraVik.Controls
{
    public class AccessibleTextBlockPeer : TextBlockAutomationPeer
    {
        public AccessibleTextBlockPeer(TextBlock owner) : base(owner)
        {
        }

        protected override bool IsControlElementCore()
        {
            return true;
        }
    }
}
