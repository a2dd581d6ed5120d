/*
 * Ties a registration to a window's load state. On Loaded it wraps the window in a
 * DetectActiveWindowProxy, stores that proxy in Window and registers it. On Unloaded it
 * deregisters the proxy and clears Window.
 */
#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using BrabeZa.Client.Windows.Framework.Windows;

#endregion

namespace BrabeZa.Client.Windows.Framework
{
    public class DetectActiveWindowBehavior : Behavior<Window>
    {
        /// <summary>
        /// Because Window is a dependency property, bindings on it receive the proxy created on
        /// load and see null after unload.
        /// </summary>
        public static readonly DependencyProperty WindowProperty = DependencyProperty.Register(
            "Window",
            typeof(IActiveWindow),
            typeof(DetectActiveWindowBehavior),
            new UIPropertyMetadata(null));

        public IActiveWindow Window
        {
            get => (IActiveWindow) GetValue(WindowProperty);
            set => SetValue(WindowProperty, value);
        }

        protected override void OnAttached()
        {
            AssociatedObject.Loaded += Window_Loaded;
            AssociatedObject.Unloaded += Window_Unloaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= Window_Loaded;
            AssociatedObject.Unloaded -= Window_Unloaded;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Window = new DetectActiveWindowProxy(AssociatedObject);
            Window.RegisterWindow();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // The null check covers an Unloaded that arrives without a prior Loaded, or one that
            // comes after Window was set to null.
            Window?.DeregisterWindow();
            Window = null;
        }
    }
}
