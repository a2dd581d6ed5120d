/*
 * Contract for checking whether a status is an error and fetching its texts.
 */
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.Errors
{
    public interface IErrorDescriptionsProvider
    {
        bool IsStatusError(ApplicationStatus status);
        ErrorInfo GetErrorForStatus(ApplicationStatus status);
    }
}
