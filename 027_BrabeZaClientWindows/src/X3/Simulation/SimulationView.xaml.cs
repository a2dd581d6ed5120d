using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.Simulation
{
    /// <summary>
    /// Interaction logic for SimulationView.xaml
    /// </summary>
    public partial class SimulationView : UserControl
    {
        public SimulationView()
        {
        }
    }
}
