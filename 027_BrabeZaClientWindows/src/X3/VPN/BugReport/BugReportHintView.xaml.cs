/*
 * Code-behind for the bug-report hint view; it only loads its markup.
 */
namespace BrabeZa.Client.Windows.X3.VPN.BugReport
{
    public partial class BugReportHintView
    {
        public BugReportHintView()
        {
            InitializeComponent();
        }
    }
}
