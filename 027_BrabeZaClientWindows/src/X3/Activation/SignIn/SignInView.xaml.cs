using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation.SignIn
{
    public partial class SignInView : UserControl
    {
    }
}
