using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Shortcuts
{
    /// <summary>
    ///     Interaction logic for ShortcutsHintView.xaml
    /// </summary>
    public partial class ShortcutsHintView : UserControl
    {
        /// <summary>
        /// Backs the first-use hint shown by ShortcutsViewModel.
        /// </summary>
        public ShortcutsHintView()
        {
        }
    }
}
