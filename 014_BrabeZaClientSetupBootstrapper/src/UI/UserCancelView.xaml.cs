using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    public partial class UserCancelView : UserControl
    {
        /// <summary>
        /// Creates the view for the cancel confirmation screen.
        /// </summary>
        public UserCancelView()
        {
            InitializeComponent();
        }
    }
}
