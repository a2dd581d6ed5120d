/*
 * Empty class that gets change notification from Caliburn.Micro's PropertyChangedBase.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3 {
    public class ProgressBarState : PropertyChangedBase {
    }
}
