/*
 * Asks a TreeView to re-run layout once it has loaded. It does this by invalidating the measure of
 * the ItemsPresenter that FindDescendant returns. The handler is removed again when the behavior
 * detaches.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using BrabeZa.Client.Utils;

namespace BrabeZa.Client.Windows.LocationPicker.Recommended
{
    public class FixTreeViewRenderingBehavior : Behavior<TreeView>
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
            AssociatedObject?.FindDescendant<ItemsPresenter>()?.InvalidateMeasure();
        }
    }
}
