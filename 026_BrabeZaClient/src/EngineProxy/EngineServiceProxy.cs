/*
 * Bridges the client's engine-service interface to the app-service gRPC client. Most methods get a
 * client from the factory, build a request from the argument DTO, make one call and copy only the
 * reply's error message into a client reply. Status, locations and preferences are answered from
 * the injected proxies' cached Value properties or the dialog-action proxy instead. Connecting,
 * favoriting and selecting a location share the GetPlace helpers, which turn client location data
 * into a gRPC Place holding one of a country, a plain location or a DipLocation.
 */
using System;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Proteus.Adapter.Errors;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;
using BrabeZa.Common.Shared.Extensions;
using Newtonsoft.Json;
using ActivateReply = BrabeZa.Client.Engine.Dto.ActivateReply;
using ConnectReply = BrabeZa.Client.Engine.Dto.ConnectReply;
using DipLocation = BrabeZa.Client.Engine.Services.DipLocation;
using GrpcDipLocation = BrabeZa.AppService.Grpc.DipLocation;
using GrpcLocation = BrabeZa.AppService.Grpc.Location;
using Location = BrabeZa.Client.Engine.Services.Location;
using LocationType = BrabeZa.Client.Engine.Services.LocationType;

namespace BrabeZa.Client.EngineProxy
{
    // Implementation of IJsonRpcEngineService which performs the required translations
    // between the SOLDAVEL messages and the gRPC messages, and makes the gRPC calls.
    public class EngineServiceProxy : IJsonRpcEngineService
    {
        private static readonly ILog Log = LogManager.GetLogger<EngineServiceProxy>();

        /// <summary>
        /// A client is requested from this factory on every call rather than kept in a field, so
        /// each call uses whatever client the factory hands out at that moment.
        /// </summary>
        private readonly IAppServiceClientFactory _clientFactory;
        private readonly IStateProxy _stateProxy;
        private readonly ILocationProxy _locationProxy;
        private readonly ISubscriptionProxy _subscriptionProxy;
        private readonly ILatestAppProxy _latestAppProxy;
        private readonly IDialogActionProxy _dialogParametersProxy;

        public EngineServiceProxy(
            IAppServiceClientFactory clientFactory,
            IStateProxy stateProxy,
            ILocationProxy locationProxy,
            ISubscriptionProxy subscriptionProxy,
            ILatestAppProxy latestAppProxy,
            IDialogActionProxy dialogParametersProxy
        )
        {
            if (clientFactory == null) throw new ArgumentNullException(nameof(clientFactory));
            _clientFactory = clientFactory;
            _stateProxy = stateProxy ?? throw new ArgumentNullException(nameof(stateProxy));
            _locationProxy = locationProxy ?? throw new ArgumentNullException(nameof(locationProxy));
            _subscriptionProxy = subscriptionProxy ?? throw new ArgumentNullException(nameof(subscriptionProxy));
            _latestAppProxy = latestAppProxy ?? throw new ArgumentNullException(nameof(latestAppProxy));
            _dialogParametersProxy =
                dialogParametersProxy ?? throw new ArgumentNullException(nameof(dialogParametersProxy));
        }

        /// <summary>
        /// Builds the status from three cached proxy values; missing latest-app or subscription
        /// data leaves the matching URL and version fields null, while the state value is read
        /// without a null check.
        /// </summary>
        public StatusReply GetStatus()
        {
            var stateData = _stateProxy.State.Value;
            var latestAppData = _latestAppProxy.LatestAppData.Value;
            var subscription = _subscriptionProxy.Subscription.Value;

            return new StatusReply
            {
                Info = new Info
                {
                    Activated = stateData.Activated,
                    State = stateData.Newstate,
                    LatestVersionUrl = latestAppData?.Url,
                    LatestVersion = latestAppData?.Version,
                    ReferralUrl = subscription?.ReferralUrl,
                    ReferralDashboardUrl = subscription?.ReferralDashboardUrl,
                    WebsiteUrl = subscription?.WebsiteUrl
                },
                Subscription = _subscriptionProxy.Subscription.Value
            };
        }

        /// <summary>
        /// The location is converted to a Place first, so an unparsable location id throws
        /// ArgumentException before any gRPC call is made.
        /// </summary>
        public ConnectReply Connect(ConnectArgs args)
        {
            var client = _clientFactory.GetClient();
            var place = GetPlace(args.Location);

            var reply = client.Connect(new ConnectRequest { Place = place, AutoConnect = args.IsAutoConnect });

            return new ConnectReply { ErrorMessage = reply.ErrorMessage };
        }

        public ConnectReply RetryConnect()
        {
            // Sends an empty ConnectRequest, with no place and no auto-connect flag set.
            var reply = _clientFactory.GetClient().RetryConnect(new ConnectRequest());

            return new ConnectReply { ErrorMessage = reply.ErrorMessage };
        }

        public Reply Disconnect()
        {
            var reply = _clientFactory.GetClient().Disconnect(new DisconnectRequest());

            return new Reply { ErrorMessage = reply.ErrorMessage };
        }

        public ActivateReply Activate(ActivateArgs args)
        {
            var reply = _clientFactory.GetClient().ActivateWithCode(
                new ActivateWithCodeRequest
                {
                    ActivationCode = args.ActivationCode,
                }
            );

            return new ActivateReply { ErrorMessage = reply.ErrorMessage };
        }

        public ActivateReply ActivateWithOemFreeTrial(ActivateArgs args)
        {
            var reply = _clientFactory.GetClient().ActivateWithOemFreeTrial(
                new ActivateWithOemFreeTrialRequest
                {
                    Email = args.Email,
                }
            );

            return new ActivateReply { ErrorMessage = reply.ErrorMessage };
        }

        public Reply RunSpeedTest(RunSpeedTestArgs args)
        {
            return null;
        }

        public Reply StopSpeedTest()
        {
            return null;
        }

        public GetLogsReply GetLogs()
        {
            // The diagnostics message text is returned unchanged as the log data.
            var reply = _clientFactory.GetClient().GetDiagnostics(new DiagnosticsRequest());

            return new GetLogsReply { Data = reply.Message };
        }

        public void SendLogs()
        {
            // The reply is discarded, so the caller learns of a failure only through an exception.
            _clientFactory.GetClient().SendDiagnostics(new Google.Protobuf.WellKnownTypes.Empty());
        }

        public Reply FavoriteLocation(FavoriteLocationArgs args)
        {
            var client = _clientFactory.GetClient();

            // Here the country flag and the id arrive as separate arguments; when IsCountry is
            // true the string is looked up as a country name, otherwise it must parse as an
            // unsigned location id.
            var place = GetPlace(args.IsCountry, args.Id);

            var reply = client.SetFavoriteLocation(
                new SetFavoriteLocationRequest
                {
                    Place = place,
                    IsFavorite = args.Favorite
                }
            );

            return new Reply { ErrorMessage = reply.ErrorMessage };
        }

        public GetLocationsReply GetLocations()
        {
            // Served from the location proxy's cached value with no gRPC call.
            return _locationProxy.Locations.Value;
        }

        /// <summary>
        /// These preferences are not read from the service: the protocol is always the same
        /// literal, the traffic guard level is always 0, both IsSet flags are true and split
        /// tunneling is an empty object.
        /// </summary>
        public GetEnginePreferencesReply GetEnginePreferences()
        {
            var protocol = "lightway_udp";
            var trafficGuardLevel = 0;
            return new GetEnginePreferencesReply
            {
                Preferences = new Preferences
                {
                    Protocol = protocol,
                    IsSetProtocol = true,
                    TrafficGuardLevel = trafficGuardLevel,
                    IsSetTrafficGuardLevel = true,
                    SplitTunneling = new SplitTunneling()
                }
            };
        }

        public Reply SetEnginePreferences(SetEnginePreferencesArgs args)
        {
            return null;
        }

        public Reply SetPreference(SetPreferenceArgs args)
        {
            // Only keys with the DialogService prefix are stored; any other key is ignored and
            // still gets an empty Reply with no error.
            if (args.Key.StartsWith("BrabeZa.Client.Windows.Managers.DialogService"))
            {
                try
                {
                    // The value must be a string holding UiAction JSON; a non-string value or
                    // malformed JSON throws an exception that is not caught here, since only
                    // AppServiceException is wrapped.
                    var uiAction = JsonConvert.DeserializeObject<UiAction>((string)args.Value);
                    _dialogParametersProxy.SetAction(args.Key, uiAction);
                }
                catch (AppServiceException ex)
                {
                    // Rewrapped as XvEngineException tagged with the operation name.
                    throw new XvEngineException(ex, "SetPreference");
                }
            }

            return new Reply();
        }

        public GetPreferenceReply GetPreference(GetPreferenceArgs args)
        {
            // Arms are tested in order: the exact key favoriteCountries wins, then any
            // DialogService-prefixed key, and every other key yields an encoded empty JSON object
            // instead of an error. For example, favoriteCountries returns the favorite country
            // names passed through ToJson and then ToBase64.
            return args.Key switch
            {
                "favoriteCountries" => new GetPreferenceReply
                {
                    Value = _locationProxy.GetFavoriteCountryNames().ToJson().ToBase64()
                },
                _ when args.Key.StartsWith("BrabeZa.Client.Windows.Managers.DialogService") => GetDialogServicePreference(args.Key),
                _ => new GetPreferenceReply { Value = "{}".ToBase64() }
            };
        }

        public Reply Reset()
        {
            // Reset signs the user out through the service.
            var reply = _clientFactory.GetClient().SignOut(new SignOutRequest());

            return new Reply { ErrorMessage = reply.ErrorMessage };
        }

        public Reply ResetState()
        {
            Log.Debug("Resetting state");
            // Only the local state proxy is reset; no gRPC call is made.
            _stateProxy.ResetState();

            return new Reply();
        }

        public Reply ClearActivationError()
        {
            Log.Debug("Clearing any activation errors");

            // The reply is ignored, so the returned Reply never carries an error message.
            _clientFactory.GetClient().ClearActivationError(new ClearActivationErrorRequest());

            return new Reply();
        }

        public Reply PostHelpRequest(PostHelpArgs args)
        {
            Log.Debug("Posting support ticket");

            var reply = _clientFactory.GetClient().SubmitSupportTicket(
                new SubmitSupportTicketRequest
                {
                    UserMessage = args.UserMessage,
                    IncludeDiagnostics = args.AttachLogs
                }
            );

            // The null-conditional makes a null reply produce a Reply with no error message.
            return new Reply { ErrorMessage = reply?.ErrorMessage };
        }

        public Reply DisableSOLDAVEL()
        {
            return null;
        }

        public Reply EnableSOLDAVEL()
        {
            return null;
        }

        public Reply SelectLocation(Location location)
        {
            var place = GetPlace(location);

            var reply = _clientFactory.GetClient().SetCurrentLocation(
                new SetCurrentLocationRequest
                {
                    Place = place
                }
            );

            return new Reply { ErrorMessage = reply.ErrorMessage };
        }

        public Reply SendSetupDevicesEmail()
        {
            var reply = _clientFactory.GetClient().SendSetupDevicesEmail(new SendSetupDevicesEmailRequest());
            // Same null-tolerant copy of the error message as in PostHelpRequest.
            return new Reply { ErrorMessage = reply?.ErrorMessage };
        }

        public Reply SendSetPasswordEmail()
        {
            return null;
        }

        /// <summary>
        /// Unlike the synchronous calls, the gRPC reply object is returned as is, with no
        /// translation into a client DTO.
        /// </summary>
        public async Task<SendWebSignInEmailReply> SendWebSignInRequestAsync(SendWebSignInRequestArgs args)
        {
            var reply = await _clientFactory.GetClient().SendWebSignInEmailAsync(
                new SendWebSignInEmailRequest
                {
                    Email = args.Email,
                });
            return reply;
        }

        /// <summary>
        /// Same pass-through of the gRPC reply as SendWebSignInRequestAsync.
        /// </summary>
        public async Task<SignInWithWebTokenReply> SignInWithWebTokenAsync(SignInWithWebTokenRequestArgs args)
        {
            var reply = await _clientFactory.GetClient().SignInWithWebTokenAsync(
                new SignInWithWebTokenRequest
                {
                    TokenHash = args.TokenHash
                });
            return reply;
        }

        /// <summary>
        /// Used when the caller has only a flag and a string: the string is a country name when
        /// isCountry is true and a numeric location id otherwise.
        /// </summary>
        private Place GetPlace(bool isCountry, string idOrCountryName)
        {
            if (!isCountry)
            {
                return new Place { Location = GetLocation(idOrCountryName) };
            }

            return new Place { Country = GetCountry(idOrCountryName) };
        }

        /// <summary>
        /// Checks run in this order: a location typed as Country is sent as a country looked up by
        /// its Name, even if it is a DipLocation; then a DipLocation is sent with its full details;
        /// anything else is sent by its numeric Id alone. Example: a plain Location whose type is
        /// not Country and whose Id is "42" becomes a Place whose Location has Id 42.
        /// </summary>
        private Place GetPlace(Location location)
        {
            if (location.LocationType == LocationType.Country)
            {
                return new Place { Country = GetCountry(location.Name) };
            }

            if (location is DipLocation dipLocation)
            {
                return new Place { DipLocation = GetDipLocation(dipLocation) };
            }

            return new Place { Location = GetLocation(location.Id) };
        }

        private GrpcLocation GetLocation(string locationId)
        {
            // Ids must parse as uint: "42" gives 42, while "-1", "abc", null or a value above
            // uint.MaxValue throw ArgumentException naming the bad id.
            if (!uint.TryParse(locationId, out var id))
            {
                throw new ArgumentException($"Invalid location id {locationId}", nameof(locationId));
            }

            return new GrpcLocation { Id = id };
        }

        private Country GetCountry(string name)
        {
            // Only the numeric country id is sent, resolved from the name by the location proxy.
            return new Country { Id = _locationProxy.GetCountryIdByName(name) };
        }

        private GrpcDipLocation GetDipLocation(DipLocation dipLocation)
        {
            // This path uses uint.Parse, so a bad Id throws FormatException, OverflowException or
            // ArgumentNullException instead of the ArgumentException from GetLocation. Null Name
            // and Flag are replaced with empty strings because protobuf string fields reject null.
            return new GrpcDipLocation
            {
                Location = new GrpcLocation
                {
                    Id = uint.Parse(dipLocation.Id),
                    Name = dipLocation.Name ?? string.Empty,
                    IconPath = dipLocation.Flag ?? string.Empty
                },
                Ip = dipLocation.Ip
            };
        }

        /// <summary>
        /// The stored action for the key is serialized with Json.NET and encoded with ToBase64;
        /// AppServiceException is rewrapped as in SetPreference, and other exceptions propagate.
        /// </summary>
        private GetPreferenceReply GetDialogServicePreference(string key)
        {
            try
            {
                var action = _dialogParametersProxy.GetAction(key);
                var reply = new GetPreferenceReply
                {
                    Value = JsonConvert.SerializeObject(action).ToBase64()
                };
                return reply;
            }
            catch (AppServiceException ex)
            {
                throw new XvEngineException(ex, "GetPreference");
            }
        }
    }
}
