/*
 * Bump screen that sends an email asynchronously and has a settable busy flag.
 */
using System.Threading.Tasks;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public interface ISetupOtherDevicesBumpViewModel : IScreen
    {
        bool IsBusy { get; set; }

        Task SendEmailAsync();
    }
}
