/*
 * Code-behind for the sign-in view; it only loads the XAML layout.
 */
using System.Windows.Controls;
namespace BrabeZa.Client.Windows.X3.Activation
{
    public partial class SignInView : UserControl
    {
        public SignInView()
        {
            InitializeComponent();
        }
    }
}
