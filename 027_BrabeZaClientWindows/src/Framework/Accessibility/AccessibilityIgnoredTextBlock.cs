using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Framework.Accessibility
{
    /// <summary>
    /// A text block that screen readers skip (ContactUsView's attach-log help text repeats the
    /// check box's own text): it gives no automation peer.
    /// </summary>
    public class AccessibilityIgnoredTextBlock : TextBlock
    {
        protected override AutomationPeer OnCreateAutomationPeer() => null;
    }
}
