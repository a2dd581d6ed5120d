using System.Linq;
using System.Windows;

namespace BrabeZa.Client.Utils {
    public static class UiUtils {
        public static bool IsWindowOpenByViewModel<TViewModel>() {
            // Cast<Window> is needed because WindowCollection is non-generic; DataContext match
            // includes derived types.
            return Application.Current.Windows.Cast<Window>().Any(window => window.DataContext is TViewModel);
        }
    }
}
