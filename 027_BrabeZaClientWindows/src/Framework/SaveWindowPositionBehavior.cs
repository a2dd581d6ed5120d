/*
 * Window behavior that restores the window's saved placement from application settings when its
 * native handle is created. It writes the current placement back to settings when the window is
 * closing.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Interop;
using BrabeZa.Client.Windows.Properties;

namespace BrabeZa.Client.Windows.Framework
{
    public class SaveWindowPositionBehavior : Behavior<Window>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.SourceInitialized += (sender, args) =>
            {
                var placement = Settings.Default.WindowPlacement;
                if (!string.IsNullOrWhiteSpace(placement))
                {
                    try
                    {
                        // This runs in SourceInitialized because the handle exists there but the
                        // window has not been shown yet.
                        WindowPlacement.SetPlacement(new WindowInteropHelper(AssociatedObject).Handle, placement);
                    }
                    catch
                    {
                        // A saved placement that cannot be applied is cleared and saved, so later
                        // launches do not try it again.
                        Settings.Default.WindowPlacement = string.Empty;
                        Settings.Default.Save();
                    }
                }
            };

            AssociatedObject.Closing += (object sender, CancelEventArgs args) =>
            {
                string placement = WindowPlacement.GetPlacement(new WindowInteropHelper(AssociatedObject).Handle);
                Settings.Default.WindowPlacement = placement;
                Settings.Default.Save();
            };
        }
    }
}
