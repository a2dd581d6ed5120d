using System.Windows;

namespace BrabeZa.Client.Windows.SpeedTest
{
    /// <summary>
    /// Interaction logic for SpeedTestView.xaml
    /// </summary>
    public partial class SpeedTestView : Window
    {
        public SpeedTestView()
        {
            InitializeComponent();
        }
    }
}
