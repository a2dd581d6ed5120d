using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// Interaction logic for MoreMenuView.xaml
    /// </summary>
    public partial class MoreMenuView : UserControl
    {
    }
}
