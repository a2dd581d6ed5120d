using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Account
{
    /// <summary>
    /// Interaction logic for AccountView
    /// </summary>
    public partial class AccountView : UserControl
    {

    }
}
