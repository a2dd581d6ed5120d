/*
 * Code-behind for the Lightway advanced settings view; its constructor only loads the layout
 * defined in markup.
 */
namespace BrabeZa.Client.Windows.Options.Protocol
{
    using System.Windows;
    using BrabeZa.Client.Windows.Framework.Windows;
    using BrabeZa.Client.Windows.Managers.Urls;
    using BrabeZa.Client.Windows.Platform.Browsers;

    public partial class LightwayAdvancedSettingsView
    {
        public LightwayAdvancedSettingsView()
        {
            InitializeComponent();
        }
    }
}
