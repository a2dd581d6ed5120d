/*
 * The code-behind for an accessibility button that shows the still-activating hint from its
 * markup.
 */
using BrabeZa.Client.Windows.Framework.Accessibility;
namespace BrabeZa.Client.Windows.X3.Activation.SignIn
{
    public partial class StillActivatingHint : AccessibilityFixButton
    {
        public StillActivatingHint()
        {
            InitializeComponent();
        }
    }
}
