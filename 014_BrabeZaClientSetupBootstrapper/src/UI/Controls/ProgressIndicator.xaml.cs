/*
 * Code-behind whose constructor only loads the control's markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Controls
{
	public partial class ProgressIndicator : UserControl
	{
	    public ProgressIndicator()
	    {
            InitializeComponent();
        }
    }
}
