/*
 * Relays a tray icon's balloon-tip events to this message's own events. AttachView hooks the
 * NotifyIcon's shown, clicked, closed and disposed events and re-raises them as Activated,
 * Clicked, Deactivated and Disposed, with the message as sender. Only one icon is hooked at a
 * time: attaching again, or the icon being disposed, unhooks the previous one.
 */
using System;
using System.Windows.Forms;

namespace BrabeZa.Client.Windows.Notification.App.Messages.Base
{
    public class BalloonMessage : IUIMessage
    {
        private NotifyIcon _notifyIcon;

        public BalloonMessage() { }

        public BalloonMessage(string title, string text) : this(title, text, ToolTipIcon.None, null) { }

        public BalloonMessage(string title, string text, ToolTipIcon icon, Action action = null)
        {
            Title = title;
            Message = text;
            Icon = icon;

            if (action != null)
            {
                Action = action;
                // The lambda reads the Action property when the click happens, so a later change
                // to Action by a derived class changes what runs.
                Clicked += (s, e) => Action.Invoke();
            }
        }

        public string Title { get; protected set; }

        public string Message { get; protected set; }

        public ToolTipIcon Icon { get; protected set; }

        public Action Action { get; protected set; }

        public event EventHandler<EventArgs> Activated;

        public event EventHandler<EventArgs> Deactivated;

        public event EventHandler<EventArgs> Clicked;

        public event EventHandler<EventArgs> Disposed;

        public void AttachView(NotifyIcon notifyIcon)
        {
            // Unhooking first stops an earlier icon from still forwarding events, and stops the
            // same icon from being hooked twice when it is attached again.
            DetachView();
            _notifyIcon = notifyIcon;
            notifyIcon.BalloonTipShown += OnViewShown;
            notifyIcon.BalloonTipClicked += OnViewClicked;
            notifyIcon.BalloonTipClosed += OnViewClosed;
            notifyIcon.Disposed += OnViewDisposed;
        }

        private void OnViewShown(object s, EventArgs e)
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }

        private void OnViewClicked(object s, EventArgs e)
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        private void OnViewClosed(object s, EventArgs e)
        {
            Deactivated?.Invoke(this, EventArgs.Empty);
        }

        private void OnViewDisposed(object sender, EventArgs e)
        {
            Disposed?.Invoke(this, new EventArgs());
            // Unhooking after the icon's disposal drops this message's reference to it.
            DetachView();
        }

        private void DetachView()
        {
            // With no icon attached there is nothing to unhook, so the first AttachView and
            // repeated detaches do nothing.
            if (_notifyIcon == null) { return; }
            _notifyIcon.BalloonTipShown -= OnViewShown;
            _notifyIcon.BalloonTipClicked -= OnViewClicked;
            _notifyIcon.BalloonTipClosed -= OnViewClosed;
            _notifyIcon.Disposed -= OnViewDisposed;
            _notifyIcon = null;
        }
    }
}
