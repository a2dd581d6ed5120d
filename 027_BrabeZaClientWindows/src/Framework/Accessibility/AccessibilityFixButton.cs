using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Framework.Accessibility
{
    /// <summary>
    /// The button the in-progress hints (StillActivatingHint, StillSigningUpHint) are built on, as
    /// the root element of their XAML.
    /// </summary>
    public class AccessibilityFixButton : Button
    {
    }
}
