using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.AdvancedProtection
{
    /// <summary>
    /// Interaction logic for options for advanced protection
    /// </summary>
    public partial class AdvancedProtectionOptionsView : UserControl
    {
    }
}
