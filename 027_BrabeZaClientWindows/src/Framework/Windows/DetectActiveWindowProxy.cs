/*
 * Adapts a WPF Window to IActiveWindow by forwarding its Activated, Deactivated, MouseEnter and
 * MouseLeave events through events of its own. RegisterWindow subscribes to the window and
 * DeregisterWindow unsubscribes, so nothing is forwarded before registering. A window that is
 * already active when registered raises Activated at once, since its own Activated event has
 * already passed.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace BrabeZa.Client.Windows.Framework.Windows
{
    public class DetectActiveWindowProxy : IActiveWindow
    {
        private readonly Window _window;

        public event EventHandler Activated;
        public event EventHandler Deactivated;
            
            
        public event MouseEventHandler MouseEnter;


        public event MouseEventHandler MouseLeave;

        public DetectActiveWindowProxy(Window window)
        {
            _window = window;
        }

        public void RegisterWindow()
        {
            _window.Activated += OnActivated;
            _window.Deactivated += OnDectivated;
            _window.MouseEnter += OnMouseEnter;
            _window.MouseLeave += OnMouseLeave;
            if (_window.IsActive)
            {
                // Here the sender is the proxy itself, while forwarded window events keep the
                // window as sender.
                OnActivated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each call removes one subscription per event, so a window registered twice needs two
        /// deregistrations.
        /// </summary>
        public void DeregisterWindow()
        {
            _window.Activated -= OnActivated;
            _window.Deactivated -= OnDectivated;
            _window.MouseEnter -= OnMouseEnter;
            _window.MouseLeave -= OnMouseLeave;
        }

        private void OnActivated(object sender, EventArgs e)
        {
            EventHandler handle = Activated;
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null call.
            handle?.Invoke(sender, e);
        }

        private void OnDectivated(object sender, EventArgs e)
        {
            EventHandler handle = Deactivated;
            handle?.Invoke(sender, e);
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            Console.WriteLine("mouse enter");
            MouseEventHandler handle = MouseEnter;
            handle?.Invoke(sender, e);
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            MouseEventHandler handle = MouseLeave;
            handle?.Invoke(sender, e);
        }
    }
}
