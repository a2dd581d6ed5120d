/*
 * Code-behind for a WPF user control; its constructor only builds the content defined in the
 * matching XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Main.X2.Research
{
    /// <summary>
    /// Interaction logic for MasterView.xaml
    /// </summary>
    public partial class MasterView : UserControl
    {
        public MasterView()
        {
            // Without this call the XAML layout and named elements are never created, leaving the
            // control empty.
            InitializeComponent();
        }
    }
}
