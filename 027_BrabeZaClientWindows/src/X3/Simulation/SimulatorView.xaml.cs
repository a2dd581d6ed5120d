/*
 * WPF window code-behind whose only member is an empty parameterless constructor.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.X3.Simulation
{
    public partial class SimulatorView : Window
    {
        public SimulatorView()
        {
        }
    }
}
