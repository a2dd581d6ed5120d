/*
 * Requests a web sign-in email for an address and later exchanges the token it returns to activate
 * the client. SendWebSignInEmailAsync tags the request with the OS version, an OS display name and
 * the machine name. On success it stores the returned token in _currentToken and gives the caller
 * only that token's hash code. SignInWithWebTokenAsync must be called afterwards with that same
 * hash, which is how the caller points at the stored token. Reason codes from the adapter are
 * mapped to gRPC error enums, and an IsActivating flag guarded by _syncLock rejects overlapping
 * activation attempts.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public class MagicLoginService : IMagicLoginService
    {
        private readonly ILogger<MagicLoginService> _logger;
        private readonly IWindowsClientAdapter _clientAdapter;
        /// <summary>
        /// Holds the token from the latest successful SendWebSignInEmailAsync and is replaced by
        /// each later success, so a hash from an earlier email stops matching once a new one is
        /// sent.
        /// </summary>
        private Xc.IWebSignInToken _currentToken;
        private readonly object _syncLock = new object();

        public MagicLoginService(ILogger<MagicLoginService> logger, IXcClientManager clientManager)
        {
            _logger = logger;
            // The adapter is fetched once here, and this instance is used for the service's whole
            // lifetime.
            _clientAdapter = clientManager.GetClient();
        }
        public int? CurrentTokenHash
        {
            // Null until an email request has succeeded.
            get { return _currentToken?.GetHashCode(); }
        }

        /// <summary>
        /// True only while SignInWithWebTokenAsync is awaiting the adapter; it is set and cleared
        /// under _syncLock.
        /// </summary>
        public bool IsActivating { get; private set; }

        public async Task<SendWebSignInEmailReply> SendWebSignInEmailAsync(string email)
        {
            var webSignInRequest = _clientAdapter.CreateWebSignInRequest(email);
            webSignInRequest.SetOSVersion(Environment.OSVersion.Version.ToString());
            webSignInRequest.SetOSName(GetOsName());
            webSignInRequest.SetDeviceName(Environment.MachineName);

            var result = await _clientAdapter.SendWebSignInRequestAsync(webSignInRequest);

            var reply = new SendWebSignInEmailReply();

            // Error is checked before Result, so a result carrying both is reported as an error
            // and no token is stored. A null result falls through to the empty-result branch.
            if (result?.Error != null)
            {
                _logger.LogWarning($"Error detected when requesting magic login token: {result.Error}");
                // Any reason not listed here becomes Unknown.
                reply.Error = result.Error switch
                {
                    Xc.Reason.NetworkError => SendWebSignInEmailError.NetworkProblem,
                    Xc.Reason.ActivationMagicLoginRateLimited => SendWebSignInEmailError.RateLimited,
                    Xc.Reason.ErrorCodeAppclientkeyExpired => SendWebSignInEmailError.VerificationErrorStale,
                    Xc.Reason.ErrorCodeUserBlocked => SendWebSignInEmailError.UserBlocked,
                    _ => SendWebSignInEmailError.Unknown
                };
            }
            else if (result?.Result != null)
            {
                _logger.LogInformation("SendWebSignInEmail succeeded");
                _currentToken = result.Result;
                // Only the hash leaves the service, and the caller passes it back to
                // SignInWithWebTokenAsync to select this token.
                reply.TokenHash = result.Result.GetHashCode();
            }
            else
            {
                _logger.LogError("SendWebSignInEmail returned empty result");
                reply.Error = SendWebSignInEmailError.Unknown;
            }

            return reply;
        }

        public async Task<SignInWithWebTokenReply> SignInWithWebTokenAsync(int tokenHash)
        {
            // A missing token or a mismatched hash throws rather than returning an error reply.
            // For example, after a second email is sent, the first reply's hash no longer equals
            // the stored token's hash and is rejected here.
            if (_currentToken == null || tokenHash != _currentToken.GetHashCode())
            {
                throw new Exception("Incorrect token requested");
            }

            lock (_syncLock)
            {
                // A concurrent second call returns ActivationAlreadyInProgress at once instead of
                // waiting, so at most one adapter sign-in runs through this method at a time.
                if (IsActivating)
                {
                    _logger.LogDebug("Already attempting to activate with web login, ignoring duplicate attempt.");
                    return new SignInWithWebTokenReply() { Error = SignInWithWebTokenError.ActivationAlreadyInProgress };
                }

                // The flag is set inside the same lock as the check, so two callers cannot both
                // see false and both proceed.
                IsActivating = true;
            }

            try
            {
                var result = await _clientAdapter.SignInWithWebTokenAsync(_currentToken);

                var reply = new SignInWithWebTokenReply();

                if (result?.Error != null)
                {
                    _logger.LogWarning($"SignInWithWebToken has detected a problem: {result?.Error}");

                    reply.Error = result.Error switch
                    {
                        Xc.Reason.ActivationKeyExpired => SignInWithWebTokenError.ActivationKeyExpired,
                        Xc.Reason.NetworkError => SignInWithWebTokenError.NetworkProblem,
                        Xc.Reason.ActivationSubscriptionExpired => SignInWithWebTokenError.SubscriptionExpired,
                        _ => SignInWithWebTokenError.Unknown
                    };
                }
                else if (result?.Result != null)
                {
                    _logger.LogDebug("SignInWithWebToken successful, activating...");
                    // Activation happens only for a result with no error. HasActivated is set
                    // after Activate returns, so an exception from Activate propagates without a
                    // reply.
                    _clientAdapter.Activate(result.Result);
                    reply.HasActivated = true;
                }
                else
                {
                    _logger.LogWarning("SignInWithWebToken: unknown error, no data returned for shared lib");
                    reply.Error = SignInWithWebTokenError.Unknown;
                }

                return reply;
            }
            finally
            {
                // The finally block clears the flag on every exit, including exceptions from the
                // adapter, so a failed attempt does not block later ones.
                lock (_syncLock)
                {
                    IsActivating = false;
                }
            }
        }

        private string GetOsName()
        {
            var osVersion = Environment.OSVersion.Version;

            // Maps the Major.Minor pair of Environment.OSVersion to a display name, e.g. 6.3 gives
            // "Windows 8.1". Any build reporting 10.0 is named "Windows 10", and every other pair
            // yields "Unknown".
            if (osVersion.Major == 6 && osVersion.Minor == 1)
            {
                return "Windows 7";
            }

            if (osVersion.Major == 6 && osVersion.Minor == 2)
            {
                return "Windows 8";
            }

            if (osVersion.Major == 6 && osVersion.Minor == 3)
            {
                return "Windows 8.1";
            }

            if (osVersion.Major == 10 && osVersion.Minor == 0)
            {
                return "Windows 10";
            }
            
            return "Unknown";
        }
    }
}
