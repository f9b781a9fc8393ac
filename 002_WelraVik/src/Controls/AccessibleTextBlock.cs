/*
 * Swaps in AccessibleTextBlockPeer as this TextBlock's UI Automation peer, changing how automation
 * clients see it.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace WelraVik.Controls
{
    public class AccessibleTextBlock : TextBlock
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new AccessibleTextBlockPeer(this);
        }
    }
}
