/*
 * Code-behind for a dialog view built on GenericDialog; its constructor does nothing.
 */
using System.Windows.Controls;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.X3.Activation.SignIn.Errors;

namespace BrabeZa.Client.Windows.X3.Activation.SignIn.Errors;

public partial class InvalidCodeDialogView : GenericDialog
{
    public InvalidCodeDialogView()
    {
    }
}
