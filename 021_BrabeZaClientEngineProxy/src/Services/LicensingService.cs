/*
 * Turns licensing actions into calls on the JSON-RPC engine service. The three activation methods
 * differ only in which ActivateArgs fields they fill, and the reset methods forward directly.
 * Sending a web sign-in link converts known engine error messages into an EmailSignInError on the
 * returned response instead of throwing.
 */
using System;
using System.Linq.Expressions;
using AustinHarris.JsonRpc;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.EngineProxy.Services
{
    public class LicensingService : ILicensingService
    {
        public LicensingService(IJsonRpcEngineService engineService)
        {
            _engineService = engineService;
        }

        public void ActivateWithCode(string activationCode)
        {
            Guard.NotNull(() => activationCode, activationCode);

            // Only ActivationCode is set, which is what distinguishes this from the token and
            // free-trial activations.
            _engineService.Activate(new ActivateArgs
                                    {
                                        ActivationCode = activationCode,
                                    });
        }

        public void ActivateWithToken(string token)
        {
            Guard.NotNull(() => token, token);

            _engineService.Activate(new ActivateArgs
                                    {
                                        WebSignInToken = token
                                    });
        }

        public void StartFreeTrial(string email, string oemManufacturer)
        {
             // The OEM name is upper-cased before sending, so callers may pass it in any case.
             _engineService.Activate(new ActivateArgs
                                     {
                                         Email = email,
                                         OEM = oemManufacturer.ToUpper()
                                     });
        }
        
        public void Reset()
        {
            _engineService.Reset();
        }

        public void ResetState()
        {
            _engineService.ResetState();
        }

        public SendSignInLinkResponse SendWebSignInRequest(string email)
        {
            var sendSignInLinkResponse = new SendSignInLinkResponse();
            try
            {
                var response = _engineService.SendWebSignInRequest(new SendWebSignInRequestArgs
                                                                   {
                                                                       Email = email
                                                                   });
                // A null response leaves Token null and sets no error state.
                sendSignInLinkResponse.Token = response?.Token;

            }
            catch (XvEngineException ex)
            {
                // Only an inner JsonRpcException with non-null data is inspected. Its data text is
                // matched exactly, case included, against four known messages.
                if (ex.InnerException is JsonRpcException jsonException
                    && jsonException?.data != null)
                {
                    if (jsonException.data.ToString() == "business user")
                    {
                        sendSignInLinkResponse.ErrorState = EmailSignInError.BusinessUser;
                    }
                    else if (jsonException.data.ToString() == "web sign in request failed: network error")
                    {
                        sendSignInLinkResponse.ErrorState = EmailSignInError.NetworkError;
                    }
                    else if (jsonException.data.ToString() == "web sign in throttled")
                    {
                        sendSignInLinkResponse.ErrorState = EmailSignInError.Thottled;
                    }
                    else if (jsonException.data.ToString() == "invalid email address")
                    {
                        sendSignInLinkResponse.ErrorState = EmailSignInError.InvalidEmail;
                    }
                    else
                    {
                        // An unrecognized message is rethrown with its original stack, so only the
                        // four mapped cases become an ErrorState.
                        throw;
                    }
                }
            }

            // On success the response carries the token, and on a mapped failure it carries only
            // the ErrorState. An engine error without JSON-RPC data leaves neither set.
            return sendSignInLinkResponse;
        }

        private readonly IJsonRpcEngineService _engineService;
    }
}
