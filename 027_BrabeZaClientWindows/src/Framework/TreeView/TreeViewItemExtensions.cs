/*
 * Computes an item's nesting depth in a WPF tree by climbing the visual tree to the nearest
 * TreeViewItem ancestor, one level per recursive call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrabeZa.Client.Windows.Framework.TreeView
{
    public static class TreeViewItemExtensions
    {
        public static int GetDepth(this TreeViewItem item)
        {
            TreeViewItem parent;
            while ((parent = GetParent(item)) != null)
            {
                return GetDepth(parent) + 1;
            }
            return 0;
        }

        private static TreeViewItem GetParent(TreeViewItem item)
        {
            var parent = VisualTreeHelper.GetParent(item);
            while (!(parent is TreeViewItem || parent is System.Windows.Controls.TreeView))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            // Reaching the TreeView first gives null here, which makes a root item's depth 0, its
            // child's 1, and so on.
            return parent as TreeViewItem;
        }
    }
}
