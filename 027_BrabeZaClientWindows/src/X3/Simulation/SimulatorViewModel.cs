/*
 * Conducts a single simulation screen that is resolved from the IoC container and activated at
 * construction. BringToFront raises the attached window. The ActiveWindow setter moves the idle
 * detector's registration from the old window to the new one.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using System.Windows;

namespace BrabeZa.Client.Windows.X3.Simulation
{
    public class SimulatorViewModel : Conductor<SimulationViewModel>, ISimulatorViewModel, IDetectActiveWindow
    {
        private readonly IWindowIdleDetector _windowIdleDetector;

        public SimulatorViewModel(IWindowIdleDetector windowIdleDetector)
        {
            _windowIdleDetector = windowIdleDetector;

            this.ActivateItem(IoC.Get<SimulationViewModel>());
        }

        public void BringToFront()
        {
            Window window = Window;
            window.Show();
            window.WindowState = WindowState.Normal;
            // Setting Topmost and then clearing it lifts the window above the others without
            // leaving it pinned on top.
            window.Topmost = true;
            window.Topmost = false; // ensure focus to it
            window.Activate();
        }

        /// <summary>
        /// The cast needs a Window to be attached as this view model's view before BringToFront is
        /// called.
        /// </summary>
        private Window Window => (Window)GetView();

        public string WindowTitle => "Simulator";

        private IActiveWindow _activeWindow;

        public IActiveWindow ActiveWindow
        {
            get => _activeWindow;
            set
            {
                // When the same window is assigned again, the setter returns early, so that window
                // is not deregistered and then registered again.
                if (ReferenceEquals(_activeWindow, value))
                {
                    return;
                }

                if (_activeWindow != null)
                {
                    _windowIdleDetector.DeRegisterWindow(_activeWindow);
                }

                _activeWindow = value;

                NotifyOfPropertyChange(nameof(ActiveWindow));

                if (_activeWindow != null)
                {
                    _windowIdleDetector.RegisterWindow(_activeWindow);
                }
            }
        }
    }
}
