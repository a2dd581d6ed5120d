/*
 * Code-behind for the setup view; its constructor does no work of its own.
 */
using System.Windows;
using System.Windows.Controls;

using BrabeZa.Client.Windows.Languages;

namespace BrabeZa.Client.Windows.X3.Activation.Setup
{
    /// <summary>
    /// Interaction logic for SetupView.xaml
    /// </summary>
    public partial class SetupView : UserControl
    {
        public SetupView()
        {
        }
    }
}
