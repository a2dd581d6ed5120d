/*
 * Activates the product through the app service, either with an activation code or, when the
 * argument looks like an email address, with an OEM free trial. Handle subscribes
 * ActivationStateChanged to the event sink and starts the sink, so the _activationState and
 * _reason fields track each pushed state change. Each activation path sends its request and then
 * waits in WaitForActivationStates until a settled state arrives or 150 seconds pass. It then maps
 * the fields and any error message in the reply to console output and to exit code 0 for success
 * or 1 for failure.
 */
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using static BrabeZa.Common.Threading.TaskEx;

namespace BrabeZa.UI.CLI.Handlers
{
    public class ActivateHandler : IActivateHandler
    {
        private readonly Regex _emailValidationRegex = new Regex(@"^\S+@\S+\.\S{2,}$", RegexOptions.Compiled);
        /// <summary>
        /// Upper bound of the wait in WaitForActivationStates, in milliseconds: 150000 ms is 150
        /// seconds.
        /// </summary>
        private const int _networkErrorTimeout = 150000;

        private readonly ILogger<ActivateHandler> _logger;
        private readonly IAppServiceClientFactory _clientFactory;
        private readonly IAppServiceEventSink _appServiceEventSink;

        /// <summary>
        /// Last state pushed through ActivationStateChanged; until the first push it holds the
        /// enum's default value.
        /// </summary>
        private ActivationStateReply.Types.ActivationState _activationState;
        /// <summary>
        /// Last reason pushed through ActivationStateChanged, Unknown until the first push.
        /// </summary>
        private ActivationStateReply.Types.Reason _reason = ActivationStateReply.Types.Reason.Unknown;

        /// <summary>
        /// Constructor for the ActivateHandler class.
        /// </summary>
        public ActivateHandler(IAppServiceEventSink appServiceEventSink, IAppServiceClientFactory clientFactory, ILogger<ActivateHandler> logger)
        {
            _clientFactory = clientFactory;
            _appServiceEventSink = appServiceEventSink;
            _logger = logger;
        }

        public async Task<int> Handle(string activationCode)
        {
            _logger.LogInformation("\nStarting Activation");

            // Subscribed before Start so no state change pushed right after starting is missed.
            // Started here rather than in the constructor, so only this verb opens the streams.
            _appServiceEventSink.ActivationStateChanged += ActivationStateChanged;
            _appServiceEventSink.Start();

            //say if the key contains an @
            return _emailValidationRegex.IsMatch(activationCode)
                ? await ActivateWithOemFreeTrial(activationCode)
                : await ActivateWithCode(activationCode);
        }

        /// <summary>
        /// Logs the transition and overwrites both fields; the activation paths and the wait
        /// predicate read the outcome from these fields rather than from the RPC reply.
        /// </summary>
        internal void ActivationStateChanged(ActivationStateReply reply)
        {
            _logger.LogInformation($"Activation state changed from state {_activationState} - {_reason} to {reply.ActivationState} - {reply.Reason}.");
            _activationState = reply.ActivationState;
            _reason = reply.Reason;
        }

        private async Task<int> ActivateWithCode(string code)
        {
            var client = _clientFactory.GetClient();

            // This only reflects states the sink has already pushed; if none has arrived yet, the
            // field still holds its default and the request is sent.
            if (_activationState == ActivationStateReply.Types.ActivationState.LoggedIn)
            {
                ConsoleAndLog("Already Activated", LogLevel.Information);
                return 0;
            }

            var result = client.ActivateWithCode(new ActivateWithCodeRequest { ActivationCode = code });
            // The wait result is discarded, so a timeout and a settled state are handled alike:
            // the checks below read whatever the fields hold by then.
            await WaitForActivationStates();

            // An error message in the RPC reply takes precedence over any state pushed during the
            // wait.
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                _logger.LogError("Error activating with code: " + result.ErrorMessage);
                Console.WriteLine("Unable to activate, please try again");
                return 1;
            }

            // Success needs both LoggedIn and NoFailure; LoggedIn with any other reason, or a
            // timeout that left another state, ends in the failure lines below.
            if (_activationState == ActivationStateReply.Types.ActivationState.LoggedIn && _reason == ActivationStateReply.Types.Reason.NoFailure)
            {
                ConsoleAndLog("Activated", LogLevel.Information);
                return 0;
            }

            _logger.LogError($"Unsuccessful activation, reason: {_reason}");
            Console.WriteLine("Unable to activate, please try again");

            return 1;
        }

        private async Task<int> ActivateWithOemFreeTrial(string email)
        {
            var client = _clientFactory.GetClient();

            var result = client.ActivateWithOemFreeTrial(new ActivateWithOemFreeTrialRequest() { Email = email });
            await WaitForActivationStates();

            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                _logger.LogError("Error activating free trial: " + result.ErrorMessage);
                Console.WriteLine("Error activating free trial");
                return 1;
            }

            // RetryableFailure and NetworkError fail whatever the state; the other listed reasons
            // give their own message only together with the expected state, and otherwise break to
            // the generic error below. For example, RetryLater with OemOffer, or NoFailure with
            // UnrecoverableFailure, reaches the unexpected-state message.
            switch (_reason)
            {
                case ActivationStateReply.Types.Reason.NoFailure:
                    if (_activationState == ActivationStateReply.Types.ActivationState.LoggedIn)
                    {
                        ConsoleAndLog("Success", LogLevel.Information);
                        return 0;
                    }
                    // NoFailure with OemOffer is reported as an expired trial and returns exit
                    // code 1.
                    if (_activationState == ActivationStateReply.Types.ActivationState.OemOffer)
                    {
                        ConsoleAndLog("Free trial expired", LogLevel.Error);
                        return 1;
                    }
                    break;

                case ActivationStateReply.Types.Reason.FreeTrialIncorrectEmail:
                    if (_activationState == ActivationStateReply.Types.ActivationState.UnrecoverableFailure)
                    {
                        ConsoleAndLog("Free trial incorrect email", LogLevel.Error);
                        return 1;
                    }
                    break;

                case ActivationStateReply.Types.Reason.RetryableFailure:
                    ConsoleAndLog("Server error", LogLevel.Error);
                    return 1;

                case ActivationStateReply.Types.Reason.RetryLater:
                case ActivationStateReply.Types.Reason.RateLimitExceeded:
                    if (_activationState == ActivationStateReply.Types.ActivationState.UnrecoverableFailure)
                    {
                        ConsoleAndLog("Free trial rejected", LogLevel.Error);
                        return 1;
                    }
                    break;

                case ActivationStateReply.Types.Reason.FreeTrialDeviceSeen:
                    if (_activationState == ActivationStateReply.Types.ActivationState.UnrecoverableFailure)
                    {
                        ConsoleAndLog("Free trial device seen", LogLevel.Error);
                        return 1;
                    }
                    break;

                case ActivationStateReply.Types.Reason.FreeTrialAlreadySubscribed:
                    if (_activationState == ActivationStateReply.Types.ActivationState.UnrecoverableFailure)
                    {
                        ConsoleAndLog("Free trial already subscribed", LogLevel.Error);
                        return 1;
                    }
                    break;

                case ActivationStateReply.Types.Reason.FreeTrialEmailSeen:
                    if (_activationState == ActivationStateReply.Types.ActivationState.UnrecoverableFailure)
                    {
                        ConsoleAndLog("Free trial email seen", LogLevel.Error);
                        return 1;
                    }
                    break;

                case ActivationStateReply.Types.Reason.NetworkError:
                    ConsoleAndLog("Network error", LogLevel.Error);
                    return 1;
            }

            _logger.LogError($"Unexpected activation state '{_activationState}' and reason '{_reason}'");
            Console.WriteLine("Unexpected error when activating free trial");
            return 1;
        }

        /// <summary>
        /// Writes the same message to the logger at the given level and to the console.
        /// </summary>
        private void ConsoleAndLog(string message, LogLevel logLevel)
        {
            _logger.Log(logLevel, message);
            Console.WriteLine(message);
        }

        /// <summary>
        /// Races the FromEvent task over the sink's ActivationStateChanged event against a
        /// 150-second delay. FromEvent is given a builder for a reply made from the current fields,
        /// add and remove handlers, and a predicate. The predicate accepts LoggedIn, OemOffer, or
        /// UnrecoverableFailure with a reason other than NoFailure, taking the state from the reply
        /// but the reason from the _reason field, and rejects every update while _reason is
        /// NetworkUnavailable or ConnectionFailure.
        /// </summary>
        private Task<Task> WaitForActivationStates()
        {
            return Task.WhenAny(
                FromEvent(
                    () => new ActivationStateReply { ActivationState = _activationState, Reason = _reason },
                    h => { _appServiceEventSink.ActivationStateChanged += h; },
                    h => { _appServiceEventSink.ActivationStateChanged -= h; },
                    activationStateReply => !_reason.IsOneOf(
                        ActivationStateReply.Types.Reason.NetworkUnavailable,
                        ActivationStateReply.Types.Reason.ConnectionFailure) &&
                        (activationStateReply.ActivationState == ActivationStateReply.Types.ActivationState.LoggedIn ||
                        activationStateReply.ActivationState == ActivationStateReply.Types.ActivationState.OemOffer ||
                        (activationStateReply.ActivationState == ActivationStateReply.Types.ActivationState.UnrecoverableFailure && _reason != ActivationStateReply.Types.Reason.NoFailure))),
                Task.Delay(_networkErrorTimeout));
        }
    }
}
