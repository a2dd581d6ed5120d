/*
 * Combines IClient with the token service calls. It adds settable environment options, a stopping
 * flag, sign-out, client switching and refresh by type, plus waiting for an ActivationState that
 * satisfies a predicate.
 */
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Implementation.Services;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public interface IWindowsClientAdapter : IClient, ISharedLibraryTokenService
    {ApiEndpointOptions CurrentEnvironmentOptions { get; set; }
        bool IsStopping { get; }
        Task<bool> SignOutAsync();
        void Switch(IClient client);
        Task<bool>  MaybeRefreshAsync(RefreshType type, CancellationToken cancellationToken = default);
        Task<ActivationState> WaitForState(System.Func<ActivationState, bool> condition);
    }
}
