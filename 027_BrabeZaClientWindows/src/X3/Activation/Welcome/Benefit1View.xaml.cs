using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
    public partial class Benefit1View : UserControl
    {
    }
}
