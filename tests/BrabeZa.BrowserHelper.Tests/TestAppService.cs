using BrabeZa.AppService.Grpc;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using static BrabeZa.AppService.Grpc.ActivationStateReply.Types;
using Status = BrabeZa.AppService.Grpc.ConnectionState.Types.Status;
using Reason = BrabeZa.AppService.Grpc.ConnectionState.Types.Reason;

namespace BrabeZa.BrowserHelper.Tests;

/// <summary>
/// The App Service's gRPC surface (the 031 contract's generated base) answering from what the test gives it: the
/// locations, the activation and connection state, the in-app messages. Every stream sends the current value and then
/// each change. Only a test's own call sets the activated state.
/// </summary>
public class TestAppService : global::BrabeZa.AppService.Grpc.AppService.AppServiceBase
{
    public sealed class Feed<T> where T : class
    {
        private readonly object _lock = new();
        private T _value;
        private event Action<T> Changed;

        public T Value { get { lock (_lock) return _value; } }

        public void Set(T value)
        {
            lock (_lock) _value = value;
            Changed?.Invoke(value);
        }

        public async Task Stream(IServerStreamWriter<T> writer, ServerCallContext context)
        {
            var writes = System.Threading.Channels.Channel.CreateUnbounded<T>();
            void Write(T value) => writes.Writer.TryWrite(value);
            lock (_lock)
            {
                Changed += Write;
                if (_value != null) Write(_value);
            }

            try
            {
                await foreach (var value in writes.Reader.ReadAllAsync(context.CancellationToken))
                    await writer.WriteAsync(value);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                Changed -= Write;
            }
        }
    }

    public Feed<VpnRootReply> Root { get; } = new();
    public Feed<ConnectionStateReply> Connection { get; } = new();
    public Feed<ActivationStateReply> Activation { get; } = new();
    public Feed<GetCurrentLocationReply> Current { get; } = new();
    public Feed<GetSmartLocationReply> Smart { get; } = new();
    public Feed<GetRecentLocationsReply> Recents { get; } = new();
    public Feed<GetSubscriptionReply> Subscription { get; } = new();
    public Feed<GetLatestVersionReply> LatestVersion { get; } = new();
    public Feed<GetInternetReachabilityReply> Reachability { get; } = new();
    public Feed<GetParametersReply> Parameters { get; } = new();

    public List<DipLocation> DipLocations { get; } = new();
    public List<InAppMessage> Messages { get; } = new();
    public string ApiToken { get; set; } = "";
    public ConnectRequest LastConnect { get; private set; }
    public int RetryCount { get; private set; }
    private string _mfaCode;

    public void SetActivated(bool activated) =>
        Activation.Set(new ActivationStateReply
        {
            ActivationState = activated ? ActivationState.Activated : ActivationState.NotActivated,
            Reason = activated ? ActivationStateReply.Types.Reason.NoFailure : ActivationStateReply.Types.Reason.Unknown
        });

    /// <summary>As the App Service reports it: the tunnel down is NotConnected (Success at start, AdUserRequest after a
    /// disconnect).</summary>
    public void SetState(Status status, Reason reason = Reason.Success) =>
        Connection.Set(new ConnectionStateReply { State = new ConnectionState { Status = status, Reason = reason } });

    private bool IsActivated => Activation.Value?.ActivationState == ActivationState.Activated;

    public override Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context)
    {
        LastConnect = request;
        if (!IsActivated)
            return Task.FromResult(new ConnectReply { ErrorMessage = "Not activated" });
        if (request.Place != null)
            Current.Set(new GetCurrentLocationReply { Place = Resolve(request.Place) });
        SetState(Status.Connecting);
        _ = Task.Delay(50).ContinueWith(_ =>
        {
            if (Connection.Value.State.Status == Status.Connecting) SetState(Status.Connected);
        });
        return Task.FromResult(new ConnectReply());
    }

    public override Task<ConnectReply> RetryConnect(ConnectRequest request, ServerCallContext context)
    {
        RetryCount++;
        return Connect(LastConnect ?? request, context);
    }

    public override Task<DisconnectReply> Disconnect(DisconnectRequest request, ServerCallContext context)
    {
        SetState(Status.NotConnected, Reason.AdUserRequest);
        return Task.FromResult(new DisconnectReply());
    }

    public override Task<SetCurrentLocationReply> SetCurrentLocation(SetCurrentLocationRequest request, ServerCallContext context)
    {
        if (request.Place == null)
            return Task.FromResult(new SetCurrentLocationReply { ErrorMessage = "No place" });
        Current.Set(new GetCurrentLocationReply { Place = Resolve(request.Place) });
        return Task.FromResult(new SetCurrentLocationReply());
    }

    /// <summary>A place named by id only, filled in from the root as the service keeps it.</summary>
    private Place Resolve(Place place)
    {
        var countries = Root.Value.VpnRoot.Continents.SelectMany(c => c.Countries).ToList();
        return place.PlaceCase switch
        {
            Place.PlaceOneofCase.Country => new Place { Country = countries.Single(c => c.Id == place.Country.Id) },
            Place.PlaceOneofCase.Location => new Place { Location = countries.SelectMany(c => c.Locations).Single(l => l.Id == place.Location.Id) },
            _ => place
        };
    }

    public override Task<GetDipLocationsReply> GetDipLocations(Empty request, ServerCallContext context) =>
        Task.FromResult(new GetDipLocationsReply { Locations = { DipLocations } });

    public override Task<GetInAppMessagesReply> GetInAppMessages(GetInAppMessagesRequest request, ServerCallContext context) =>
        Task.FromResult(new GetInAppMessagesReply { Messages = { Messages } });

    public override Task<GetApiAccessTokenReply> GetApiAccessToken(GetApiAccessTokenRequest request, ServerCallContext context) =>
        Task.FromResult(string.IsNullOrEmpty(ApiToken)
            ? new GetApiAccessTokenReply { ErrorMessage = "No token" }
            : new GetApiAccessTokenReply { Token = ApiToken });

    public override Task<FetchApiAccessTokenReply> FetchApiAccessToken(FetchApiAccessTokenRequest request, ServerCallContext context)
    {
        ApiToken = Guid.NewGuid().ToString("N");
        return Task.FromResult(new FetchApiAccessTokenReply { Token = ApiToken });
    }

    /// <summary>The code a real service would e-mail; the test reads it from <see cref="MfaCode"/>.</summary>
    public string MfaCode => _mfaCode;

    public override Task<RequestMfaCodeReply> RequestMfaCode(RequestMfaCodeRequest request, ServerCallContext context)
    {
        _mfaCode = Random.Shared.Next(100000, 999999).ToString();
        return Task.FromResult(new RequestMfaCodeReply { Error = RequestMfaCodeError.NoError });
    }

    public override Task<ValidateMfaCodeReply> ValidateMfaCode(ValidateMfaCodeRequest request, ServerCallContext context) =>
        Task.FromResult(new ValidateMfaCodeReply
        {
            Error = _mfaCode != null && request.Code == _mfaCode
                ? ValidateMfaCodeError.NoError
                : ValidateMfaCodeError.ValidateMfaCodeIncorrectCodeError
        });

    public override Task GetVpnRootUpdateStream(VpnRootRequest request, IServerStreamWriter<VpnRootReply> responseStream, ServerCallContext context) =>
        Root.Stream(responseStream, context);

    public override Task GetConnectionStateStream(ConnectionStateRequest request, IServerStreamWriter<ConnectionStateReply> responseStream, ServerCallContext context) =>
        Connection.Stream(responseStream, context);

    public override Task GetActivationStateStream(ActivationStateRequest request, IServerStreamWriter<ActivationStateReply> responseStream, ServerCallContext context) =>
        Activation.Stream(responseStream, context);

    public override Task GetCurrentLocationStream(GetCurrentLocationRequest request, IServerStreamWriter<GetCurrentLocationReply> responseStream, ServerCallContext context) =>
        Current.Stream(responseStream, context);

    public override Task GetSmartLocationStream(GetSmartLocationRequest request, IServerStreamWriter<GetSmartLocationReply> responseStream, ServerCallContext context) =>
        Smart.Stream(responseStream, context);

    public override Task GetRecentLocationsStream(GetRecentLocationsRequest request, IServerStreamWriter<GetRecentLocationsReply> responseStream, ServerCallContext context) =>
        Recents.Stream(responseStream, context);

    public override Task GetSubscriptionStream(GetSubscriptionRequest request, IServerStreamWriter<GetSubscriptionReply> responseStream, ServerCallContext context) =>
        Subscription.Stream(responseStream, context);

    public override Task GetLatestVersionStream(GetLatestVersionRequest request, IServerStreamWriter<GetLatestVersionReply> responseStream, ServerCallContext context) =>
        LatestVersion.Stream(responseStream, context);

    public override Task GetInternetReachabilityUpdateStream(GetInternetReachabilityRequest request, IServerStreamWriter<GetInternetReachabilityReply> responseStream, ServerCallContext context) =>
        Reachability.Stream(responseStream, context);

    public override Task GetParametersStream(GetParametersRequest request, IServerStreamWriter<GetParametersReply> responseStream, ServerCallContext context) =>
        Parameters.Stream(responseStream, context);
}
