/*
 * Empty Caliburn.Micro screen that MasterViewModel creates and conducts as its child.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Main.X2.Research {
    public class ChildViewModel : Screen {
    }
}
