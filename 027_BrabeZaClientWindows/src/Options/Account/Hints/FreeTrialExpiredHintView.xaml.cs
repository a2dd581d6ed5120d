/*
 * Code-behind whose constructor only loads the expired-trial hint markup.
 */
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    public partial class FreeTrialExpiredHintView : UserControl
    {
        public FreeTrialExpiredHintView()
        {
            InitializeComponent();
        }
    }
}
