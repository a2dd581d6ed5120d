/*
 * Declares install and service-start operations, each reporting one of three outcomes: success,
 * cancellation or failure.
 */
namespace BrabeZa.Client.Windows.Managers
{
    public enum InstallerCallResult
    {
        Success,
        Canceled,
        Failed
    }

    public interface IInstallerService
    {
        InstallerCallResult Install();
        InstallerCallResult StartService();
    }
}
