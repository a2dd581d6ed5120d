/*
 * Screen that turns logging on or off asynchronously and reports whether that change is in
 * progress.
 */
using System.Threading.Tasks;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public interface ISetLoggingViewModel : IScreen
    {
        Task SetLogging(bool isEnabled);

        bool IsSetLoggingStateInProgress { get; }
    }
}
