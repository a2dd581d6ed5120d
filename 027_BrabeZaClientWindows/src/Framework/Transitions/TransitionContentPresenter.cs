using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Framework.Transitions
{
    /// <summary>
    /// A ContentPresenter that raises ContentChangedEvent, with the old and the new visual child,
    /// each time its presented child is replaced; TransitionContentControl animates between them.
    /// </summary>
    public class TransitionContentPresenter : ContentPresenter
    {
        public static readonly RoutedEvent ContentChangedEvent = EventManager.RegisterRoutedEvent(
            "ContentChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TransitionContentPresenter));

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            RaiseEvent(new ContentChangedEventArgs(ContentChangedEvent, this, visualAdded, visualRemoved));
        }
    }
}
