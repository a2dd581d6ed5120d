/*
 * Code-behind for the free-trial expired dialog view; the constructor only loads its markup.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    public partial class FreeTrialExpiredDialogView
    {
        public FreeTrialExpiredDialogView()
        {
            InitializeComponent();
        }
    }
}
