/*
 * Code-behind for the advanced options view. MEF exports it as the advanced options view contract,
 * and its constructor builds the XAML-defined content.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Advanced
{
    /// <summary>
    /// Interaction logic for AdvancedOptionsView.xaml.
    /// </summary>
    [Export(typeof(IAdvancedOptionsView))]
    public partial class AdvancedOptionsView : UserControl
    {
        public AdvancedOptionsView()
        {
            this.InitializeComponent();
        }
    }
}
