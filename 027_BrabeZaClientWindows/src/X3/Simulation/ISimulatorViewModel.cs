using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using System.Windows;

namespace BrabeZa.Client.Windows.X3.Simulation
{
    /// <summary>
    /// The members of SimulatorViewModel, as its callers use them.
    /// </summary>
    public interface ISimulatorViewModel : IScreen, IDetectActiveWindow
    {
        void BringToFront();
        string WindowTitle { get; }
        IActiveWindow ActiveWindow { get; set; }
    }
}
