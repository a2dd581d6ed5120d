/*
 * Code-behind for the summary view, a Grid that only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Summary
{
    public partial class SummaryView : Grid
    {
        public SummaryView()
        {
            InitializeComponent();
        }
    }
}
