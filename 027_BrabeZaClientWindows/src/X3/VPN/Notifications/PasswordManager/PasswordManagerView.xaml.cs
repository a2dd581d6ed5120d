/*
 * Code-behind for the password manager promotion; its constructor loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications.PasswordManager
{
    public partial class PasswordManagerView : UserControl
    {
        public PasswordManagerView()
        {
            InitializeComponent();
        }
    }
}
