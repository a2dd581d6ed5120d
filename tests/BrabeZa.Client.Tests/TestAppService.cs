using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace BrabeZa.Client.Tests
{
    /// <summary>
    /// One value of the service's state: streamed to every subscriber now and again on each change.
    /// </summary>
    internal sealed class Feed<T>
    {
        private readonly object _lock = new object();
        private T _value;
        private TaskCompletionSource<bool> _changed = NewSignal();

        public Feed(T value) => _value = value;

        public T Value
        {
            get { lock (_lock) return _value; }
            set
            {
                TaskCompletionSource<bool> changed;
                lock (_lock)
                {
                    _value = value;
                    changed = _changed;
                    _changed = NewSignal();
                }
                changed.TrySetResult(true);
            }
        }

        public async Task Stream(IServerStreamWriter<T> writer, ServerCallContext context)
        {
            var cancelled = Task.Delay(Timeout.Infinite, context.CancellationToken);
            while (!context.CancellationToken.IsCancellationRequested)
            {
                T value;
                Task changed;
                lock (_lock)
                {
                    value = _value;
                    changed = _changed.Task;
                }
                await writer.WriteAsync(value);
                await Task.WhenAny(changed, cancelled);
            }
        }

        private static TaskCompletionSource<bool> NewSignal() =>
            new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    }

    /// <summary>
    /// An App Service built on the contract's generated base: the activation and connection state,
    /// locations, parameters and features the client engine follows, and the calls that change them,
    /// with the values the App Service writes. Activation is refused.
    /// </summary>
    internal sealed class TestAppService : AppService.Grpc.AppService.AppServiceBase
    {
        public const uint ParisId = 11, LondonId = 21;

        public readonly Feed<ActivationStateReply> Activation = new Feed<ActivationStateReply>(new ActivationStateReply
        {
            ActivationState = ActivationStateReply.Types.ActivationState.Activated,
            Reason = ActivationStateReply.Types.Reason.Success
        });

        public readonly Feed<ConnectionStateReply> Connection = new Feed<ConnectionStateReply>(Disconnected());

        public readonly Feed<GetCurrentLocationReply> CurrentLocation = new Feed<GetCurrentLocationReply>(new GetCurrentLocationReply
        {
            Place = new Place { Location = new Location { Id = ParisId, Name = "Paris" } }
        });

        public readonly Feed<GetParametersReply> Parameters = new Feed<GetParametersReply>(new GetParametersReply
        {
            Parameters = { new Parameter { Protocol = Protocol.Auto }, new Parameter { NetworkLockEnabled = true } }
        });

        public readonly Feed<GetAllFeaturesReply> Features = new Feed<GetAllFeaturesReply>(new GetAllFeaturesReply
        {
            Features = { new Feature { Type = Common.Shared.Features.AutoUpdate, IsEnabled = true } }
        });

        private readonly Feed<VpnRootReply> _vpnRoot = new Feed<VpnRootReply>(new VpnRootReply { VpnRoot = Root() });
        private readonly Feed<GetRecentLocationsReply> _recent = new Feed<GetRecentLocationsReply>(new GetRecentLocationsReply());
        private readonly Feed<GetFavoriteLocationsReply> _favorite = new Feed<GetFavoriteLocationsReply>(new GetFavoriteLocationsReply());
        private readonly Feed<GetSmartLocationReply> _smart = new Feed<GetSmartLocationReply>(new GetSmartLocationReply
        {
            Location = new Location { Id = ParisId, Name = "Paris" }
        });
        public readonly Feed<GetSubscriptionReply> CurrentSubscription = new Feed<GetSubscriptionReply>(new GetSubscriptionReply
        {
            Subscription = new Subscription { Id = 7, BillingCycle = 12, Expiry = Timestamp.FromDateTime(DateTime.UtcNow.AddDays(200)) }
        });
        public readonly Feed<GetInAppMessagesReply> InAppMessages = new Feed<GetInAppMessagesReply>(new GetInAppMessagesReply());

        // As the App Service starts it: no version until the library reports one.
        public readonly Feed<GetLatestVersionReply> LatestVersion = new Feed<GetLatestVersionReply>(new GetLatestVersionReply { Version = "", DownloadUrl = "" });

        private readonly Feed<GetServicesStatusReply> _services = new Feed<GetServicesStatusReply>(new GetServicesStatusReply
        {
            AppServiceUp = true, VpnServiceUp = true, SysServiceUp = true
        });
        private readonly Feed<AppPingReply> _ping = new Feed<AppPingReply>(new AppPingReply { Message = "pong" });

        /// <summary>The places the client asked to connect to, in order.</summary>
        public readonly List<Place> ConnectRequests = new List<Place>();

        public static ConnectionStateReply Disconnected() => new ConnectionStateReply
        {
            State = new ConnectionState { Status = ConnectionState.Types.Status.NotConnected, Reason = ConnectionState.Types.Reason.AdUserRequest }
        };

        public static ConnectionStateReply InState(ConnectionState.Types.Status status) => new ConnectionStateReply
        {
            State = new ConnectionState { Status = status, Reason = ConnectionState.Types.Reason.Success }
        };

        private static VpnRoot Root()
        {
            Country Country(string id, string code, string name, uint locationId, string locationName) => new Country
            {
                Id = id, Code = code, Name = name, Locations = { new Location { Id = locationId, Name = locationName } }
            };

            var france = Country("1", "FR", "France", ParisId, "Paris");
            var uk = Country("2", "GB", "United Kingdom", LondonId, "London");
            return new VpnRoot
            {
                Continents = { new Continent { Id = "eu", Name = "Europe", Countries = { france, uk } } },
                RecommendedCountries = { france.Clone() }
            };
        }

        public override Task GetActivationStateStream(ActivationStateRequest request, IServerStreamWriter<ActivationStateReply> responseStream, ServerCallContext context) => Activation.Stream(responseStream, context);
        public override Task GetConnectionStateStream(ConnectionStateRequest request, IServerStreamWriter<ConnectionStateReply> responseStream, ServerCallContext context) => Connection.Stream(responseStream, context);
        public override Task GetCurrentLocationStream(GetCurrentLocationRequest request, IServerStreamWriter<GetCurrentLocationReply> responseStream, ServerCallContext context) => CurrentLocation.Stream(responseStream, context);
        public override Task GetParametersStream(GetParametersRequest request, IServerStreamWriter<GetParametersReply> responseStream, ServerCallContext context) => Parameters.Stream(responseStream, context);
        public override Task GetFeaturesStream(Empty request, IServerStreamWriter<GetAllFeaturesReply> responseStream, ServerCallContext context) => Features.Stream(responseStream, context);
        public override Task GetVpnRootUpdateStream(VpnRootRequest request, IServerStreamWriter<VpnRootReply> responseStream, ServerCallContext context) => _vpnRoot.Stream(responseStream, context);
        public override Task GetRecentLocationsStream(GetRecentLocationsRequest request, IServerStreamWriter<GetRecentLocationsReply> responseStream, ServerCallContext context) => _recent.Stream(responseStream, context);
        public override Task GetFavoriteLocationsStream(GetFavoriteLocationsRequest request, IServerStreamWriter<GetFavoriteLocationsReply> responseStream, ServerCallContext context) => _favorite.Stream(responseStream, context);
        public override Task GetSmartLocationStream(GetSmartLocationRequest request, IServerStreamWriter<GetSmartLocationReply> responseStream, ServerCallContext context) => _smart.Stream(responseStream, context);
        public override Task GetSubscriptionStream(GetSubscriptionRequest request, IServerStreamWriter<GetSubscriptionReply> responseStream, ServerCallContext context) => CurrentSubscription.Stream(responseStream, context);
        public override Task GetServicesStatusStream(GetServicesStatusRequest request, IServerStreamWriter<GetServicesStatusReply> responseStream, ServerCallContext context) => _services.Stream(responseStream, context);
        public override Task GetInAppMessagesStream(GetInAppMessagesRequest request, IServerStreamWriter<GetInAppMessagesReply> responseStream, ServerCallContext context) => InAppMessages.Stream(responseStream, context);
        public override Task GetLatestVersionStream(GetLatestVersionRequest request, IServerStreamWriter<GetLatestVersionReply> responseStream, ServerCallContext context) => LatestVersion.Stream(responseStream, context);
        public override Task Pings(AppPingRequest request, IServerStreamWriter<AppPingReply> responseStream, ServerCallContext context) => _ping.Stream(responseStream, context);

        public override Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context)
        {
            lock (ConnectRequests) ConnectRequests.Add(request.Place);
            Connection.Value = InState(ConnectionState.Types.Status.Connecting);
            Connection.Value = InState(ConnectionState.Types.Status.Connected);
            return Task.FromResult(new ConnectReply());
        }

        public override Task<DisconnectReply> Disconnect(DisconnectRequest request, ServerCallContext context)
        {
            Connection.Value = InState(ConnectionState.Types.Status.Disconnecting);
            Connection.Value = Disconnected();
            return Task.FromResult(new DisconnectReply());
        }

        public override Task<SetCurrentLocationReply> SetCurrentLocation(SetCurrentLocationRequest request, ServerCallContext context)
        {
            CurrentLocation.Value = new GetCurrentLocationReply { Place = request.Place };
            return Task.FromResult(new SetCurrentLocationReply());
        }

        public override Task<SetFavoriteLocationReply> SetFavoriteLocation(SetFavoriteLocationRequest request, ServerCallContext context)
        {
            var others = _favorite.Value.Places.Where(x => x.Location?.Id != request.Place.Location?.Id);
            _favorite.Value = new GetFavoriteLocationsReply { Places = { others, request.IsFavorite ? new[] { request.Place } : new Place[0] } };
            return Task.FromResult(new SetFavoriteLocationReply());
        }

        public override Task<GetParametersReply> GetParameters(GetParametersRequest request, ServerCallContext context)
        {
            var names = request.Parameters.Select(x => x.ToString()).ToList();
            return Task.FromResult(new GetParametersReply
            {
                Parameters = { Parameters.Value.Parameters.Where(x => names.Contains(x.ParameterCase.ToString())) }
            });
        }

        public override Task<SetParametersReply> SetParameters(SetParametersRequest request, ServerCallContext context)
        {
            // Parameters not in the request keep their value.
            var merged = request.Parameters.Concat(Parameters.Value.Parameters)
                                .GroupBy(x => x.ParameterCase).Select(x => x.First());
            Parameters.Value = new GetParametersReply { Parameters = { merged } };
            return Task.FromResult(new SetParametersReply());
        }

        public override Task<ActivateReply> ActivateWithCode(ActivateWithCodeRequest request, ServerCallContext context)
        {
            Activation.Value = new ActivationStateReply
            {
                ActivationState = ActivationStateReply.Types.ActivationState.NotActivated,
                Reason = ActivationStateReply.Types.Reason.AuthenticationFailed
            };
            return Task.FromResult(new ActivateReply { ErrorMessage = "activation refused" });
        }
    }

    /// <summary>Refuses every call without the service's access token, as the App Service does.</summary>
    internal sealed class AccessTokenCheck : Interceptor
    {
        private readonly string _token;

        public AccessTokenCheck(string token) => _token = token;

        public override Task<TResponse> UnaryServerHandler<TRequest, TResponse>(TRequest request, ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
        {
            Check(context);
            return continuation(request, context);
        }

        public override Task ServerStreamingServerHandler<TRequest, TResponse>(TRequest request, IServerStreamWriter<TResponse> responseStream, ServerCallContext context, ServerStreamingServerMethod<TRequest, TResponse> continuation)
        {
            Check(context);
            return continuation(request, responseStream, context);
        }

        private void Check(ServerCallContext context)
        {
            if (context.RequestHeaders.FirstOrDefault(x => x.Key == "access_token")?.Value != _token)
            {
                throw new RpcException(new Status(StatusCode.Unauthenticated, "access token"));
            }
        }
    }
}
