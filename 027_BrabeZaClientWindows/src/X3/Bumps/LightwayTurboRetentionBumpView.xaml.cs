/*
 * Code-behind for the prompt about keeping Lightway Turbo. It only builds the XAML controls, and
 * the buttons are handled in LightwayTurboRetentionBumpViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    /// <summary>
    /// Interaction logic for LightwayTurboRetentionBumpView.xaml
    /// </summary>
    public partial class LightwayTurboRetentionBumpView : UserControl
    {
        public LightwayTurboRetentionBumpView()
        {
            InitializeComponent();
        }
    }
}
