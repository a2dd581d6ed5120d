/*
 * Makes a panel remeasure its children by invalidating its measure each time it raises Loaded.
 */
#region

using System.Windows;

#endregion

namespace BrabeZa.Client.Windows.Framework
{
    public class ForceRefreshBehavior : System.Windows.Interactivity.Behavior<System.Windows.Controls.Panel>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Loaded += OnLoaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.InvalidateMeasure();
        }
    }
}
