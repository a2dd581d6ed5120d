/*
 * Button code-behind that adds a string State dependency property defaulting to "NotConnected",
 * which XAML can bind or style against.
 */
using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.X3.VPN
{
    public partial class VpnButton : Button
    {
        /// <summary>
        /// Registering State as a dependency property makes it bindable and stylable. The CLR
        /// accessors below only wrap GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register(nameof(State), typeof(string), typeof(VpnButton), new PropertyMetadata("NotConnected"));

        public string State
        {
            get
            {
                return (string) GetValue(StateProperty);
            }
            set
            {
                SetValue(StateProperty, value);
            }
        }

        public VpnButton()
        {
            InitializeComponent();
        }
    }
}
