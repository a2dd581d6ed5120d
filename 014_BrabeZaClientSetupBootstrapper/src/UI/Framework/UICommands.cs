/*
 * Declares one shared routed Minimize command that XAML command bindings can refer to.
 */
using System.Windows.Input;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    public static class UICommands
    {
        public static RoutedUICommand Minimize { get; } = new RoutedUICommand("Minimize", "Minimize", typeof(UICommands));
    }
}
