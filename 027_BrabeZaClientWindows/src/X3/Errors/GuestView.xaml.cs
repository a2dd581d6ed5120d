using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Errors
{
    /// <summary>
    /// Interaction logic for GuestView.xaml
    /// </summary>
    public partial class GuestView : UserControl
    {
        /// <summary>
        /// Paired with GuestViewModel by naming convention; Quit exits the shell.
        /// </summary>
        public GuestView()
        {
        }
    }
}
