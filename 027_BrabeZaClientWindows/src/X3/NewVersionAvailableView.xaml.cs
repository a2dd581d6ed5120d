using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// Interaction logic for NewVersionAvailableView.xaml
    /// </summary>
    public partial class NewVersionAvailableView : UserControl
    {
    }
}
