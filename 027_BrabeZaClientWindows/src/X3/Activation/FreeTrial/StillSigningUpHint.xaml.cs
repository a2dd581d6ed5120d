using BrabeZa.Client.Windows.Framework.Accessibility;
namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial
{
    /// <summary>
    /// This hint is required because still-loading hints don't work when the button is disabled.
    /// </summary>
    public partial class StillSigningUpHint : AccessibilityFixButton
    {
        /// <summary>
        /// Loads the XAML; this separate button carries the hint because a disabled button shows
        /// none.
        /// </summary>
        public StillSigningUpHint()
        {
            InitializeComponent();
        }
    }
}
