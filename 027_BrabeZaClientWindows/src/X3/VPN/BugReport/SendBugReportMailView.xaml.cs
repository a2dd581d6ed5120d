/*
 * Code-behind for the send-mail dialog; it derives from GenericDialog and only loads its XAML.
 */
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.VPN.BugReport
{
    /// <summary>
    /// Interaction logic for SendBugReportMailView.xaml
    /// </summary>
    public partial class SendBugReportMailView : GenericDialog
    {
        public SendBugReportMailView()
        {
            InitializeComponent();
        }
    }
}
