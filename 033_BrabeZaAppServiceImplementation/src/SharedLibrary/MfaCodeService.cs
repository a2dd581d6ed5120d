/*
 * Forwards MFA code requests and code validations to the client adapter and turns the reason it
 * returns into a gRPC reply. A null reason is treated as success. The reply always carries an
 * explicit error value, using the NoError member when the call succeeded. The two methods share no
 * state.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public class MfaCodeService : IMfaCodeService
    {
        private readonly ILogger<MfaCodeService> _logger;
        private readonly IWindowsClientAdapter _clientAdapter;
        private readonly object _syncLock = new object();

        public MfaCodeService(ILogger<MfaCodeService> logger, IXcClientManager clientManager)
        {
            _logger = logger;
            _clientAdapter = clientManager.GetClient();
        }

        public async Task<RequestMfaCodeReply> RequestMfaCodeAsync()
        {
            var error = await _clientAdapter.RequestMFACodeAsync();

            var response = new RequestMfaCodeReply();
            if (error != null)
            {
                _logger.LogWarning($"Error detected in RequestMFACode: {error}");
                // Every reason collapses into the single generic error here, so the specific
                // reason is visible only in the log.
                response.Error = RequestMfaCodeError.RequestMfaCodeGenericError;
            }
            else
            {
                _logger.LogInformation("RequestMFACode succeeded");
                response.Error = RequestMfaCodeError.RequestMfaCodeNoError;
            }
            
            return response;
        }

        public async Task<ValidateMfaCodeReply> ValidateMfaCodeAsync(string code)
        {
            var error = await _clientAdapter.ValidateMFACodeAsync(code);
            
            var response = new ValidateMfaCodeReply();
            if (error != null)
            {
                _logger.LogWarning($"Error detected in ValidateMFACode: {error}");
                // ErrorCodeBadRequest is reported to the caller as an incorrect code. Any reason
                // not listed becomes the generic error.
                response.Error = error switch
                {
                    Xc.Reason.NetworkError => ValidateMfaCodeError.ValidateMfaCodeNetworkError,
                    Xc.Reason.ErrorCodeMfaExpired => ValidateMfaCodeError.ValidateMfaCodeExpiredError,
                    Xc.Reason.ErrorCodeUserBlocked => ValidateMfaCodeError.ValidateMfaCodeUserBlockedError,
                    Xc.Reason.ErrorCodeBadRequest => ValidateMfaCodeError.ValidateMfaCodeIncorrectCodeError,
                    _ => ValidateMfaCodeError.ValidateMfaCodeGenericError
                };
            }
            else
            {
                _logger.LogInformation("ValidateMFACode succeeded");
                // Success is signalled by the explicit NoError value rather than by leaving Error
                // unset.
                response.Error = ValidateMfaCodeError.ValidateMfaCodeNoError;
            }
            
            return response;
        }
    }
}
