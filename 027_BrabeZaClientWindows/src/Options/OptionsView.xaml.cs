using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options
{
    /// <summary>
    /// Interaction logic for OptionsView.xaml
    /// </summary>
    public partial class OptionsView : Window
    {
        public OptionsView()
        {
        }
    }
}
