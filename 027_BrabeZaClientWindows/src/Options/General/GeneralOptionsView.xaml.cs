/*
 * Code-behind for the general options view. MEF exports it as the general options view contract,
 * and its constructor builds the XAML-defined content.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.General
{
    /// <summary>
    /// Interaction logic for GeneralOptionsView.xaml.
    /// </summary>
    [Export(typeof(IGeneralOptionsView))]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The main mediator window needs to know about all captions and view models.")]
    public partial class GeneralOptionsView : UserControl
    {
        public GeneralOptionsView()
        {
            this.InitializeComponent();
        }
    }
}
