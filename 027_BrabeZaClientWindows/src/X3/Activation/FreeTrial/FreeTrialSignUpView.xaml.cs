/*
 * Code-behind for the free-trial sign-up user control; the constructor just loads its markup.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial
{
    public partial class FreeTrialSignUpView : UserControl
    {
        public FreeTrialSignUpView()
        {
            InitializeComponent();
        }
    }
}
