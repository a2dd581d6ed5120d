/*
 * Requests an emailed web sign-in token for the client returned by the client manager, then uses
 * that token to sign in and activate. SendWebSignInEmailAsync keeps the returned token in
 * _currentToken and gives callers only its hash code. SignInWithWebTokenAsync must be called
 * afterwards with that same hash, which it checks before using the stored token. Both methods turn
 * adapter results into gRPC replies by mapping error reasons to reply error values. IsActivating,
 * guarded by _syncLock, stops overlapping sign-in attempts from running together.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Configuration;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public class MagicLoginService : IMagicLoginService
    {
        private readonly ILogger<MagicLoginService> _logger;
        /// <summary>
        /// Fetched once in the constructor, so every call on this instance goes to the same client.
        /// </summary>
        private readonly IWindowsClientAdapter _clientAdapter;
        /// <summary>
        /// Only the most recent token is kept, so a later successful email request replaces it and
        /// hashes from earlier requests stop matching.
        /// </summary>
        private IWebSignInToken _currentToken;

        private readonly object _syncLock = new object();

        public MagicLoginService(ILogger<MagicLoginService> logger, IXcClientManager clientManager)
        {
            _logger = logger;
            _clientAdapter = clientManager.GetClient();
        }

        /// <summary>
        /// Null until an email request has succeeded.
        /// </summary>
        public int? CurrentTokenHash => _currentToken?.GetHashCode();
        public bool IsActivating { get; private set; }

        public async Task<SendWebSignInEmailReply> SendWebSignInEmailAsync(string email)
        {
            IWebSignInRequest request = _clientAdapter.CreateWebSignInRequest(email);
            // The request carries the OS version string, a friendly OS name from GetOsName and the
            // machine name.
            request.SetOSVersion(Environment.OSVersion.Version.ToString());
            request.SetOSName(GetOsName());
            request.SetDeviceName(Environment.MachineName);

            var result = await _clientAdapter.SendWebSignInRequestAsync(request);

            var reply = new SendWebSignInEmailReply();
            // An error takes priority over a result, and a null result object falls through to the
            // final else branch, which reports UnknownError.
            if (result?.Error != null)
            {
                _logger.LogWarning($"Error detected when requesting magic login token: {result.Error}");

                reply.Error = result.Error switch
                {
                    // Token operation is partial success/failure: But indicate to user that email was sent. 
                    Reason.EmailSendFailed => SendWebSignInEmailError.EmailNotSent,

                    // Some artifacts for IAM integration still remaining here: Exclusions & message refinement (client)
                    Reason.UserNotFound => SendWebSignInEmailError.OperationNotPermittedForAccount,
                    Reason.PasswordInvalid => SendWebSignInEmailError.NotRegisteredWithEmail,
                    Reason.TokenScopeInvalid => SendWebSignInEmailError.IncorrectAppError,
                    _ => SendWebSignInEmailError.UnknownError
                };
            }
            else if (result?.Result != null)
            {
                _logger.LogInformation("SendWebSignInEmail succeeded");
                _currentToken = result.Result;
                // Callers get the hash rather than the token and pass it back to
                // SignInWithWebTokenAsync.
                reply.TokenHash = result.Result.GetHashCode();
            }
            else
            {
                _logger.LogError("SendWebSignInEmail returned empty result");
                reply.Error = SendWebSignInEmailError.UnknownError;
            }

            return reply;
        }

        public async Task<SignInWithWebTokenReply> SignInWithWebTokenAsync(int tokenHash)
        {
            // Calls made before a successful email request, or with a hash from an older token,
            // throw rather than return an error reply.
            if (_currentToken == null || tokenHash != _currentToken.GetHashCode())
                throw new Exception("Incorrect token requested");


            // Note: Have not noticed an issue with overlapping attempts, just added this for robustness
            lock (_syncLock)
            {
                // The test and the set happen under the same lock, so of two concurrent callers
                // only one sees false and goes on; the other gets a Busy reply without reaching
                // the adapter.
                if (IsActivating)
                {
                    _logger.LogDebug("Already attempting to activate with web login, ignoring duplicate attempt.");
                    return new SignInWithWebTokenReply {Error = SignInWithWebTokenError.Busy};
                }

                IsActivating = true;
            }


            // The finally block clears IsActivating on every exit path, including exceptions from
            // the adapter, so a failed attempt does not leave later calls answering Busy.
            try
            {
                var result = await _clientAdapter.SignInWithWebTokenAsync(_currentToken);

                var reply = new SignInWithWebTokenReply();

                if (result?.Error != null)
                {
                    _logger.LogWarning($"SignInWithWebToken has detected a problem: {result?.Error}");
                    SignInWithWebTokenReply mappedReply = reply;
                    Reason reason = result.Error.Value;
                    // Only three reasons get specific errors, and every other reason maps to
                    // UnknownError.
                    switch (reason)
                    {
                        case Reason.OutdatedApp:
                            mappedReply.Error = SignInWithWebTokenError.OutdatedClient;
                            break;
                        case Reason.PasswordInvalid:
                            mappedReply.Error = SignInWithWebTokenError.IncorrectEmailOrPassword;
                            break;
                        case Reason.WebSignInTokenExpired:
                            mappedReply.Error = SignInWithWebTokenError.TokenExpired;
                            break;
                        default:
                            mappedReply.Error = SignInWithWebTokenError.UnknownError;
                            break;
                    }
                }
                else if (result?.Result != null)
                {
                    _logger.LogDebug("SignInWithWebToken successful, activating...");
                    _clientAdapter.Activate(result.Result);
                    reply.HasActivated = true;
                }
                else
                {
                    _logger.LogWarning("SignInWithWebToken: unknown error, no data returned for shared lib");
                    reply.Error = SignInWithWebTokenError.UnknownError;
                }

                return reply;
            }
            finally
            {
                lock (_syncLock)
                {
                    IsActivating = false;
                }
            }
        }

        /**
         * Source: https://stackoverflow.com/a/2819392
         */
        private string GetOsName()
        {
            Version ver = Environment.OSVersion.Version;

            // Only major and minor are compared: 6.3 gives "Windows 8.1", and a pair not listed,
            // such as 6.0, gives "Unknown".
            if (ver.Major == 6 && ver.Minor == 1) return "Windows 7";
            if (ver.Major == 6 && ver.Minor == 2) return "Windows 8";
            if (ver.Major == 6 && ver.Minor == 3) return "Windows 8.1";
            if (ver.Major == 10 && ver.Minor == 0) return "Windows 10";

            return "Unknown";
        }
    }
}
