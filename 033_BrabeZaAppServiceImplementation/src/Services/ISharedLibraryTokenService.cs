using System.Threading.Tasks;
using Xc;

namespace BrabeZa.AppService.Implementation.Services
{
    /// <summary>
    /// Credentials come from the app service. The fetch awaits all retries before it completes.
    /// </summary>
    public interface ISharedLibraryTokenService
    {
        /// <summary>
        ///     Coppies the current credentials stored by the application service
        /// </summary>
        ICredentials CopyCredentials();

        /// <summary>
        ///     Fetches any new credetials from the XV back-end asynchronously (blocks until exhausted all retry attempts).
        /// </summary>
        /// <returns>
        ///     An API request result containing the credentials or a <see cref="GrpcRequestError" />
        /// </returns>
        Task<ApiResult<ICredentials>> FetchCredentialsAsync();
    }
}
