using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Activation
{
    /// <summary>
    /// Interaction logic for ActivationView.xaml
    /// </summary>
    public partial class ActivationView : UserControl
    {
        /// <summary>
        /// The XAML hosts the active child screen through the ContentControl named ActiveItem.
        /// </summary>
        public ActivationView()
        {
        }
    }
}
