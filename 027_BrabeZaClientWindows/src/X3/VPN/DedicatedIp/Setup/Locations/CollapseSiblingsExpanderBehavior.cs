/*
 * When the attached Expander opens, collapses the other open Expanders found under
 * ParentContainer, so usually one section stays open at a time. OnAttached and OnDetaching add and
 * remove the Expanded handler. OnExpanded walks the panel's direct children, GetFirstChild finds
 * the first Expander in each by a depth-first search of the visual tree, and ShouldBeCollapsed
 * decides which of those may close.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup.Locations
{
    public class CollapseSiblingsExpanderBehavior : Behavior<Expander>
    {
        public static readonly DependencyProperty ParentContainerProperty =
            DependencyProperty.Register("ParentContainer", typeof(Panel), typeof(CollapseSiblingsExpanderBehavior), new PropertyMetadata(null));

        public Panel ParentContainer
        {
            get => (Panel)GetValue(ParentContainerProperty);
            set => SetValue(ParentContainerProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Expanded += OnExpanded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Expanded -= OnExpanded;

            base.OnDetaching();
        }

        private void OnExpanded(object sender, RoutedEventArgs e)
        {
            // Without a ParentContainer there are no siblings to search, so nothing else happens.
            if (ParentContainer == null) return;

            // Collapse potential siblings
            foreach (var control in ParentContainer.Children.OfType<DependencyObject>())
            {
                // Only the first Expander in each child's subtree is checked, and the one that
                // just opened is skipped.
                var expander = GetFirstChild<Expander>(control);
                if (expander != null && expander.IsExpanded && expander != AssociatedObject && ShouldBeCollapsed(expander))
                {
                    expander.IsExpanded = false;
                }
            }            
        }

        private bool ShouldBeCollapsed(Expander expander)
        {
            var itemsControl = expander.Content as ItemsControl;
            // An Expander whose content is an ItemsControl with zero or one item stays open, for
            // example a group holding a single location. Any other content, or more than one item,
            // lets it collapse.
            return itemsControl == null || itemsControl.Items.Count > 1;
        }

        private T GetFirstChild<T>(DependencyObject control) where T : DependencyObject
        {
            if (control is T) return control as T;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(control); i++)
            {
                var child = VisualTreeHelper.GetChild(control, i);
                if (child is T) return child as T;

                var childControl = GetFirstChild<T>(child);
                if (childControl != null) return childControl;
            }

            return null;
        }
    }
}
