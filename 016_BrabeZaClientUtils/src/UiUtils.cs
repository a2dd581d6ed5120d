/*
 * Checks whether any open application window has a DataContext of a given view-model type, and
 * finds the first visual-tree descendant of a given type.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace BrabeZa.Client.Utils {
    public static class UiUtils {
        public static bool IsWindowOpenByViewModel<TViewModel>() {
            return Application.Current.Windows.Cast<Window>().Any(window => window.DataContext is TViewModel);
        }

        public static T FindDescendant<T>(this DependencyObject parent) where T : DependencyObject {
            // Depth-first through the visual tree; the first match below parent wins.
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++) {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T ?? child.FindDescendant<T>();
                if (found != null)
                    return found;
            }
            // Null when parent has no children or no descendant is a T.
            return null;
        }
    }
}
