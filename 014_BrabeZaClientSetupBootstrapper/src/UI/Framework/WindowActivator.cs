/*
 * Shows and closes a WPF window on behalf of a screen, keeping the window and the screen's active
 * state in step. Activate creates a window of the given type with the screen as its DataContext,
 * and Deactivate closes it. When the user closes the window, the Closing handler asks the screen
 * to deactivate and cancels the close if that does not happen. All window work is marshalled to
 * the UI thread.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    public class WindowActivator : IScreenActivator
    {
        private readonly IScreen _screen;
        private readonly Type _windowType;
        private Window _window;
        /// <summary>
        /// _deactivated records that a deactivation asked for the close; _closing records that a
        /// Closing event is under way, so Deactivate does not call Close again from inside it.
        /// </summary>
        private bool _deactivated;
        private bool _closing;

        public WindowActivator(IScreen screen, Type windowType)
        {
            if (windowType == null)
            {
                throw new ArgumentNullException(nameof(windowType));
            }

            // Checking here makes a wrong type fail at construction rather than at the cast in
            // Activate.
            if (!typeof(Window).IsAssignableFrom(windowType))
            {
                throw new ArgumentException("Must be inherited from Window", nameof(windowType));
            }

            _screen = screen ?? throw new ArgumentNullException(nameof(screen));
            _windowType = windowType;
        }

        public void Activate()
        {
            // Invoke is synchronous, so when it returns the window has been created and shown.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // An existing window is reused only while it is the active foreground window. In
                // every other case a new window of _windowType is created and both flags are reset
                // for it.
                if (_window != null && _window.IsActive)
                {
                    _window.Activate();
                    return;
                }

                _window = (Window)Activator.CreateInstance(_windowType);
                _window.Closing += WindowOnClosing;
                _window.DataContext = _screen;
                _deactivated = false;
                _closing = false;
                _window.Show();
            });
        }

        public void Deactivate()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                _deactivated = true;
                if (!_closing)
                {
                    // Close raises Closing, and the handler then finds _deactivated set and only
                    // unhooks itself.
                    _window.Close();
                }
            });
        }

        private void WindowOnClosing(object sender, CancelEventArgs e)
        {
            _closing = true;
            // Close started by the user: the screen is asked to deactivate. If that reaches
            // Deactivate above, _deactivated becomes true and the close proceeds. Otherwise Cancel
            // is set, _closing is reset and the window stays open.
            if (!_deactivated)
            {
                _screen.Deactivate();
                e.Cancel = !_deactivated;
                _closing = _deactivated;
                return;
            }

            _window.Closing -= WindowOnClosing;
        }
    }
}
