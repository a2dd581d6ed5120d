using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.Activation.SignIn.Errors
{
    public partial class NetworkErrorDialogView : GenericDialog
    {
    }
}
