/*
 * Declares removing all PKF filters, returning result and error code.
 */
namespace BrabeZa.SystemService.Implementation.Services
{
    public interface IPkfDriverManager
    {
        ApiResult<bool> RemoveAllFilters();
    }
}
