/*
 * Activates the owner of the attached window as that window starts closing, and unhooks the
 * handler when the behavior is detached.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.Framework
{
    public class FixParentWindowFocusBehavior : Behavior<Window>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Closing += OnClosing;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Closing -= OnClosing;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // A window without an owner does nothing here, and the close is never cancelled.
            AssociatedObject.Owner?.Activate();
        }
    }
}
