/*
 * Internal view model class with no state and only an empty parameterless constructor.
 */
namespace BrabeZa.Client.Windows.X3.OsIntegration {
    internal class NotificationIconViewModel {
        public NotificationIconViewModel() { }
    }
}
