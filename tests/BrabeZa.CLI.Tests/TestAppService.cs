using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using Grpc.Core;
using static BrabeZa.AppService.Grpc.ActivationStateReply.Types;
using Status = BrabeZa.AppService.Grpc.ConnectionState.Types.Status;

namespace BrabeZa.CLI.Tests;

/// <summary>
/// The App Service's gRPC surface (the 031 contract's generated base) answering from what the test gives it: the
/// locations, the parameters and the activation state. Activation requests are refused; only a test sets it activated.
/// </summary>
public class TestAppService : global::BrabeZa.AppService.Grpc.AppService.AppServiceBase
{
    private readonly object _lock = new();
    private readonly Dictionary<Parameter.ParameterOneofCase, Parameter> _parameters = new();
    private event Action<ConnectionStateReply> ConnectionStateChanged;
    private event Action<ActivationStateReply> ActivationStateChanged;
    private ConnectionState _state = new() { Status = Status.NotConnected };
    private ActivationStateReply _activation = new() { ActivationState = ActivationState.NotActivated, Reason = Reason.Unknown };
    private Location _current;
    private int _streamsOpened;

    public VpnRoot Root { get; } = new();
    public Location Smart { get; set; }
    /// <summary>Set by a test: whether Connect reaches Connected.</summary>
    public bool Reachable { get; set; } = true;
    public int StreamsOpened => _streamsOpened;
    public Status CurrentStatus => _state.Status;

    public void SetActivated(bool activated)
    {
        Publish(new ActivationStateReply
        {
            ActivationState = activated ? ActivationState.LoggedIn : ActivationState.NotActivated,
            Reason = activated ? Reason.NoFailure : Reason.Unknown
        });
    }

    public void SetParameter(Parameter parameter)
    {
        lock (_lock) _parameters[parameter.ParameterCase] = parameter;
    }

    public Parameter GetParameter(Parameter.ParameterOneofCase parameterCase)
    {
        lock (_lock) return _parameters.TryGetValue(parameterCase, out var p) ? p : null;
    }

    public void SetState(Status status, Location location = null)
    {
        lock (_lock)
        {
            _state = new ConnectionState { Status = status, Reason = ConnectionState.Types.Reason.Requested };
            _current = location ?? _current;
        }
        ConnectionStateChanged?.Invoke(new ConnectionStateReply { State = _state });
    }

    private void Publish(ActivationStateReply reply)
    {
        lock (_lock) _activation = reply;
        ActivationStateChanged?.Invoke(reply);
    }

    public override Task<VpnRootReply> GetVpnRoot(VpnRootRequest request, ServerCallContext context) =>
        Task.FromResult(new VpnRootReply { VpnRoot = Root });

    public override Task<GetSmartLocationReply> GetSmartLocation(GetSmartLocationRequest request, ServerCallContext context) =>
        Task.FromResult(new GetSmartLocationReply { Location = Smart });

    public override Task<GetCurrentLocationReply> GetCurrentLocation(GetCurrentLocationRequest request, ServerCallContext context)
    {
        lock (_lock) return Task.FromResult(new GetCurrentLocationReply { Place = new Place { Location = _current } });
    }

    public override Task<ConnectionStateReply> GetConnectionState(ConnectionStateRequest request, ServerCallContext context)
    {
        lock (_lock) return Task.FromResult(new ConnectionStateReply { State = _state });
    }

    public override Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context)
    {
        var location = Root.Continents.SelectMany(c => c.Countries).SelectMany(c => c.Locations)
            .FirstOrDefault(l => l.Id == request.Place.Location.Id);
        if (location == null)
            return Task.FromResult(new ConnectReply { ErrorMessage = "Unknown location " + request.Place.Location.Id });

        SetState(Status.Connecting, location);
        if (Reachable)
            _ = Task.Delay(50).ContinueWith(_ => SetState(Status.Connected));
        return Task.FromResult(new ConnectReply());
    }

    public override Task<DisconnectReply> Disconnect(DisconnectRequest request, ServerCallContext context)
    {
        SetState(Status.Disconnecting);
        _ = Task.Delay(50).ContinueWith(_ => SetState(Status.NotConnected));
        return Task.FromResult(new DisconnectReply());
    }

    public override Task GetConnectionStateStream(ConnectionStateRequest request,
        IServerStreamWriter<ConnectionStateReply> responseStream, ServerCallContext context) =>
        Stream(responseStream, context, h => ConnectionStateChanged += h, h => ConnectionStateChanged -= h,
            () => new ConnectionStateReply { State = _state });

    public override Task GetActivationStateStream(ActivationStateRequest request,
        IServerStreamWriter<ActivationStateReply> responseStream, ServerCallContext context) =>
        Stream(responseStream, context, h => ActivationStateChanged += h, h => ActivationStateChanged -= h, () => _activation);

    public override Task<ActivationStateReply> GetActivationState(ActivationStateRequest request, ServerCallContext context)
    {
        lock (_lock) return Task.FromResult(_activation);
    }

    /// <summary>The licence check stays in force: a code is refused as invalid.</summary>
    public override Task<ActivateReply> ActivateWithCode(ActivateWithCodeRequest request, ServerCallContext context)
    {
        Refuse(Reason.LicenseFailedValidation);
        return Task.FromResult(new ActivateReply());
    }

    /// <summary>A free trial is refused as already taken with that e-mail.</summary>
    public override Task<ActivateReply> ActivateWithOemFreeTrial(ActivateWithOemFreeTrialRequest request, ServerCallContext context)
    {
        Refuse(Reason.FreeTrialEmailSeen);
        return Task.FromResult(new ActivateReply());
    }

    private void Refuse(Reason reason)
    {
        Publish(new ActivationStateReply { ActivationState = ActivationState.Activating, Reason = Reason.Unknown });
        _ = Task.Delay(50).ContinueWith(_ =>
            Publish(new ActivationStateReply { ActivationState = ActivationState.UnrecoverableFailure, Reason = reason }));
    }

    public override Task<SignOutReply> SignOut(SignOutRequest request, ServerCallContext context)
    {
        SetActivated(false);
        return Task.FromResult(new SignOutReply());
    }

    public override Task<DiagnosticsReply> GetDiagnostics(DiagnosticsRequest request, ServerCallContext context)
    {
        lock (_lock)
            return Task.FromResult(new DiagnosticsReply
            {
                Message = $"State: {_state.Status}\nActivation: {_activation.ActivationState}\nParameters: {_parameters.Count}"
            });
    }

    public override Task<GetParametersReply> GetParameters(GetParametersRequest request, ServerCallContext context)
    {
        var reply = new GetParametersReply();
        lock (_lock)
            reply.Parameters.Add(request.Parameters
                .Select(n => _parameters.GetValueOrDefault(ParameterConverter.GetCaseByName(n)))
                .Where(p => p != null));
        return Task.FromResult(reply);
    }

    public override Task<SetParametersReply> SetParameters(SetParametersRequest request, ServerCallContext context)
    {
        foreach (var parameter in request.Parameters)
            SetParameter(parameter);
        return Task.FromResult(new SetParametersReply());
    }

    private async Task Stream<T>(IServerStreamWriter<T> writer, ServerCallContext context,
        Action<Action<T>> subscribe, Action<Action<T>> unsubscribe, Func<T> current)
    {
        Interlocked.Increment(ref _streamsOpened);
        var writes = new SemaphoreSlim(1);
        async void Write(T reply)
        {
            await writes.WaitAsync();
            try { await writer.WriteAsync(reply); } catch { } finally { writes.Release(); }
        }

        subscribe(Write);
        try
        {
            lock (_lock) Write(current());
            await Task.Delay(Timeout.Infinite, context.CancellationToken);
        }
        catch (TaskCanceledException)
        {
        }
        finally
        {
            unsubscribe(Write);
        }
    }
}
