/*
 * Receives engine events as JSON strings from a local listener, deserializes them into TEvent and
 * republishes them on the sync context's default scheduler. It also asks the engine over JSON-RPC
 * to push events to the listener's address. Start connects the shared event stream, binds the
 * listener to a loopback port and begins a connection loop that re-sends the subscription while
 * disconnected. Stop unsubscribes, stops the listener and disconnects the stream, and Status
 * reports each transition along the way.
 */
using System;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.EngineProxy.Transport;
using BrabeZa.Client.Engine;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Random;
using Newtonsoft.Json;

namespace BrabeZa.Client.EngineProxy
{
  public class JsonRpcEventsListener<TEvent> : IJsonRpcEventsListener<TEvent>, IDisposable where TEvent : class
  {
    private readonly IJsonRpcEngineService _engine;
    private readonly ISequentialListener _listener;
    private readonly ISyncContext _syncContext;
    private readonly IConnectableObservable<TEvent> _events;
    private readonly Subject<EventListenerStatus> _status;
    private IDisposable _connectable;
    private IDisposable _connectionSubscription;
    private static readonly ILog Log = LogManager.GetLogger<JsonRpcEventsListener<TEvent>>();

    public JsonRpcEventsListener(IJsonRpcEngineService engine, ISequentialListener listener,
      ISyncContext syncContext, IRandomizer randomizer)
    {
      _engine = engine ?? throw new ArgumentNullException(nameof(engine));
      _listener = listener ?? throw new ArgumentNullException(nameof(listener));
      _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
      if (randomizer == null)
      {
        throw new ArgumentNullException(nameof(randomizer));
      }
      // ClientId is 32 characters drawn at random from the lowercase hex digits. It is generated
      // once per instance and sent with every subscribe request.
      ClientId = randomizer.GetString("0123456789abcdef".ToCharArray(), 32);
      // Publish shares one deserializing subscription to the listener among all observers of
      // Events; nothing flows until Connect is called in Start.
      _events = ExposeListenerEvents().Publish();
      Events = _events.ObserveOn(syncContext.DefaultScheduler);
      _status = new Subject<EventListenerStatus>();
      Status = _status.ObserveOn(syncContext.DefaultScheduler);
    }

    protected string ClientId { get; }

    private string Addr => _listener.LocalEndpoint.ToString();

    public IObservable<TEvent> Events { get; }

    public IObservable<EventListenerStatus> Status { get; }

    public void Start()
    {
      _status.OnNext(EventListenerStatus.Connecting);
      // Run _events.Connect a.s.a.p. to avoid a situation when the engine gets notified 
      // about an event prior to the listener is attached to new events observable.
      _connectable = _events.Connect();
      // Port 0 lets the operating system choose a free loopback port. Addr reads the bound
      // endpoint afterwards, so it is only meaningful once the listener has started.
      _listener.Endpoint = new IPEndPoint(IPAddress.Loopback, 0);
      _listener.Start();
      _connectionSubscription = BindConnection();
    }

    protected virtual IObservable<TEvent> ExposeListenerEvents()
    {
      // Payloads that fail to deserialize come back as null and are dropped here, so one bad
      // message does not end the stream.
      return _listener.Events.Select(Deserialize).Where(evt => evt != null);
    }

    private TEvent Deserialize(string value)
    {
      TEvent result;
      try
      {
        result = JsonConvert.DeserializeObject<TEvent>(value);
      }
      catch (Exception ex)
      {
        Log.Warn(h => h(@"Error on deserializing event data. Data: ""{0}""", value), ex);
        return default(TEvent);
      }
      // JsonConvert can return null without throwing, for example for the text "null", so that
      // case is logged separately from the exception.
      if (result == null)
      {
        Log.Warn(h => h(@"Cannot deserialize event data. Data: ""{0}""", value));
      }
      return result;
    }

    #region IDisposable

    public void Dispose()
    {
      Stop();
      _listener.Dispose();
    }

    #endregion

    #region IEventsListener<TEvent>

    public void Stop()
    {
      Log.Debug(h => h(@"Dispose: Stopping listener {{#{0}}} of type {1}", _listener.GetObjectId(), _listener.GetType()));

      // Unsubscribing is attempted only if a connection loop was bound. A failure is logged and
      // swallowed so the listener is still stopped afterwards.
      if (_connectionSubscription != null)
      {
        _connectionSubscription.Dispose();
        _connectionSubscription = null;
        // Unsubscribes before the listener is stopped.
        try
        {
          _engine.UnsubscribeEvents(new UnsubscribeEventsArgs
          {
            Addr = Addr,
            Protocol = _listener.Protocol,
          });
        }
        catch (Exception ex)
        {
          Log.Warn(@"Error unsubscribing engine events", ex);
        }
      }
      _listener.Stop();

      if (_connectable != null)
      {
        _connectable.Dispose();
        _connectable = null;
      }
      _status.OnNext(EventListenerStatus.Stopped);
    }

    #endregion

    private IDisposable BindConnection()
    {
      // While disconnected, this sequence emits false on the timer scheduler, and each emission
      // triggers another SubscribeEvents attempt in the handler below. The leading zero delay
      // gives an immediate first attempt.
      var connectionTimer = new[] { 0.0, 1, 2, 3, 4 }.Select(TimeSpan.FromSeconds).ToArray().
        Intervals(TimeSpan.FromSeconds(5), _syncContext.TimerScheduler).Select(x => (bool?)false);

      // StartWith(false) forces a first subscribe attempt before the listener reports anything.
      // DistinctUntilChanged keeps repeated identical reports from restarting the retry timer.
      return _listener.Connected.StartWith((bool?)false)
        .DistinctUntilChanged().ObserveOn(_syncContext.DefaultScheduler).SwitchTo(connected =>
        {
          switch (connected)
          {
            case false:
              return connectionTimer;
            case true:
              // True is emitted once and then held, so retries stop until the connection state
              // changes.
              return Observable.Never<bool?>().StartWith((bool?)true);
            default:
              return Observable.Never<bool?>().StartWith((bool?)null);
          }
        }).Subscribe(isConnected =>
        {
          switch (isConnected)
          {
            case true:
              Log.Info("Connected");
              _status.OnNext(EventListenerStatus.Connected);
              break;
            case false:
              Log.Info("Connecting");
              _status.OnNext(EventListenerStatus.Connecting);
              try
              {
                _engine.SubscribeEvents(new SubscribeEventsArgs
                {
                  Addr = Addr,
                  Protocol = _listener.Protocol,
                  ClientId = ClientId,
                });
              }
              catch (Exception ex)
              {
                Log.Error(@"Error subscribing engine events", ex);
                // The timer sequence keeps running after a failure, so a later false value retries
                // the subscription.
                _status.OnNext(EventListenerStatus.ConnectionError);
              }
              break;
            default:
              // A null connection state restarts the whole listener. It rebinds to a port chosen
              // again and starts a new subscription loop, while ClientId stays the same.
              Log.Error(@"Unknown connection error.  Attempting reconnection.");
              Stop();
              Start();
              break;
          }
        });
    }
  }
}
