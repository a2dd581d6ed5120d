/*
 * Code-behind for a single shortcut. Its focus handler opens the control's ShortcutToolTip while
 * keyboard focus is inside the control and closes it when focus leaves.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    ///     Interaction logic for ShortcutView.xaml
    /// </summary>
    public partial class ShortcutView
    {
        public ShortcutView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when the control has no tooltip. The sender becomes the placement target on
        /// first use, so the tooltip's custom placement measures against this control.
        /// </summary>
        private void Shortcut_OnFocusChanged(object sender, RoutedEventArgs e)
        {
            var tips = (ShortcutToolTip) (sender as Control)?.ToolTip;
            if (tips != null)
            {
                if (tips.PlacementTarget == null)
                    tips.PlacementTarget = (UIElement) sender;

                tips.IsOpen = ((Control) sender).IsKeyboardFocusWithin;
            }
        }
    }
}
