/*
 * Declares adding and removing error reporting registry keys, each returning success.
 */
namespace BrabeZa.Common.Registry
{
    public interface IWindowsErrorReporting
    {
        bool AddErrorReportingKeys();
        bool RemoveErrorReportingKeys();
    }
}
