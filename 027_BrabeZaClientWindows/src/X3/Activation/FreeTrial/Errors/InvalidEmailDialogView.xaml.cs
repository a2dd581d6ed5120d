/*
 * Code-behind for the invalid email dialog view; it only loads its markup.
 */
namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    public partial class InvalidEmailDialogView
    {
        public InvalidEmailDialogView()
        {
            InitializeComponent();
        }
    }
}
