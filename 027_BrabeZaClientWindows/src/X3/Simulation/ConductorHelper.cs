/*
 * Caliburn.Micro conductor extension that toggles an item: it activates the item unless it is
 * already active, and otherwise deactivates it.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Simulation
{
    public static class ConductorHelper
    {
        public static void ToggleItem<T>(this Conductor<T> conductor, T item, bool close) where T : class
        {
            if (conductor.ActiveItem != item)
            {
                conductor.ActivateItem(item);
                return;
            }
            // Reached only when item is already active; close chooses whether deactivation also
            // closes it.
            conductor.DeactivateItem(item, close);
        }
    }
}
