/*
 * Code-behind for the view of the prompt about an unconfigured dedicated IP. It only loads the
 * XAML markup, and the behaviour is in DipNotConfiguredBumpViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Common.Logging;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    /// <summary>
    /// Interaction logic for DipNotConfiguredBumpView.xaml
    /// </summary>
    public partial class DipNotConfiguredBumpView : UserControl
    {
        public DipNotConfiguredBumpView()
        {
            // Builds the controls declared in the XAML. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
