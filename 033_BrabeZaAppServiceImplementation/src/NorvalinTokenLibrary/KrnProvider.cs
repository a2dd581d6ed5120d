using Xc;
using BrabeZa.AppService.Implementation.Services;

namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary;

/// <summary>
/// Provides the user KRN.
/// </summary>
internal class KrnProvider : IKrnProvider
{
    private readonly ISharedLibraryTokenService _sharedLibTokenService;
    private readonly ITokenApiCaller _tokenApi;

    /// <summary>
    /// Initializes a new instance of the <see cref="KrnProvider"/> class.
    /// </summary>
    public KrnProvider(ISharedLibraryTokenService sharedLibTokenService, ITokenApiCaller tokenApi)
    {
        _sharedLibTokenService = sharedLibTokenService;
        _tokenApi = tokenApi;
    }

    /// <summary>
    /// Returns null when no credentials are stored; otherwise wraps the subscription KRN read from
    /// the current access token.
    /// </summary>
    public Krn? GetKrn()
    {
        var credentials = _sharedLibTokenService.CopyCredentials();
        // With no credentials, the token API is never called.
        if (credentials == null)
        {
            return null;
        }
        return new Krn(_tokenApi.ExtractXvSubscriptionKrn(credentials.AccessToken));
    }
}
