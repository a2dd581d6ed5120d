/*
 * Code-behind for the sign-in link user control; the constructor does nothing.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation.SignInLink;

public partial class SignInLinkView : UserControl
{
    public SignInLinkView()
    {
    }

}
