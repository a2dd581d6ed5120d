/*
 * Exposes logging state as change-notifying properties and switches it asynchronously, optionally
 * saving the choice to preferences. The result tells success from cancellation.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.Managers
{
    public enum SetLoggingResult
    {
        Success,
        Canceled
    }

    public interface ILoggingService : INotifyPropertyChanged
    {
        bool IsSetLoggingStateInProgress { get; }
        bool IsLoggingEnabled { get; }
        Task<SetLoggingResult> SetLogging(bool isEnabled, bool saveToPreferences);
    }
}
