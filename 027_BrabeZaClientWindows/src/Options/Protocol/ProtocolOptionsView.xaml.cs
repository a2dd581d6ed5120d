namespace BrabeZa.Client.Windows.Options.Protocol
{
    using System.Windows;
    using System.Windows.Controls;
    using Framework.Windows;

    public partial class ProtocolOptionsView
    {
        /// <summary>
        /// View for the protocol options page.
        /// </summary>
        public ProtocolOptionsView()
        {
            InitializeComponent();
        }
    }
}
