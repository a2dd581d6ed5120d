/*
 * A Caliburn.Micro Screen that keeps the window idle detector registered with whichever
 * IActiveWindow is assigned to ActiveWindow. Assigning a new window deregisters the previous one,
 * raises the property change notification and registers the new one, while assigning the same
 * instance again does nothing.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;

namespace BrabeZa.Client.Windows.Framework.Windows
{
    public class DetectActiveWindowScreen : Screen, IDetectActiveWindow
    {
        private readonly IWindowIdleDetector _windowIdleDetector;

        private IActiveWindow _activeWindow;
        public IActiveWindow ActiveWindow
        {
            get { return _activeWindow; }
            set
            {
                // Reference equality, so only a different instance counts as a change and triggers
                // deregistration and registration.
                if (!ReferenceEquals(_activeWindow, value))
                {
                    if (_activeWindow != null)
                    {
                        // The old window is dropped from the detector before the new one is
                        // registered, so the two are never registered together.
                        _windowIdleDetector.DeRegisterWindow(_activeWindow);
                    }
                    _activeWindow = value;
                    NotifyOfPropertyChange("ActiveWindow");
                    if (_activeWindow != null)
                    {
                        _windowIdleDetector.RegisterWindow(_activeWindow);
                    }
                }
            }
        }

        public DetectActiveWindowScreen(IWindowIdleDetector windowIdleDetector)
        {
            _windowIdleDetector = windowIdleDetector;
        }
    }
}
