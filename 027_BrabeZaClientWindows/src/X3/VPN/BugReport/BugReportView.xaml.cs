/*
 * Code-behind for the bug report control; it only builds the visual tree defined in the matching
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.BugReport
{
    /// <summary>
    /// Interaction logic for BugReportView.xaml
    /// </summary>
    public partial class BugReportView : UserControl
    {
        public BugReportView()
        {
            InitializeComponent();
        }
    }
}
