using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Migration
{
    /// <summary>
    /// Interaction logic for MigrationView.xaml
    /// </summary>
    public partial class MigrationView : UserControl
    {
        /// <summary>
        /// Caliburn.Micro pairs this view with MigrationViewModel by matching type names within the
        /// namespace.
        /// </summary>
        public MigrationView()
        {
        }
    }
}
