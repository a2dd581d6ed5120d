using BrabeZa.Client.Windows.Framework.Accessibility;

namespace BrabeZa.Client.Windows.X3.Activation.Setup
{
    /// <summary>
    /// The in-progress hint of the set-up, repair and upgrade screens (StillInstallingHintButton),
    /// built like StillActivatingHint and StillSigningUpHint on AccessibilityFixButton.
    /// </summary>
    public class StillInstallingHint : AccessibilityFixButton
    {
    }
}
