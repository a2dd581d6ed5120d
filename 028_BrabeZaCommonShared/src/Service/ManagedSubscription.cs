/*
 * Keeps one gRPC server stream open for as long as the object lives. The factory builds a
 * ManagedSubscription<T> with its own logger, and Start launches a single background loop: it
 * calls the stream factory and raises NewReply for each message. When a call ends or throws, the
 * loop waits RetryDelay and opens a new one. ServiceConnectionChanged fires only on a change,
 * false before each retry wait and true on a message that follows it. Dispose cancels the token
 * the loop and its reads share, which ends the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace BrabeZa.Common.Shared.Service {
    public interface IManagedSubscription : IDisposable {
        /// <summary>
        /// True when the stream delivers, false when it has broken off.
        /// </summary>
        event Action<bool> ServiceConnectionChanged;

        void Start();
    }

    /// <summary>
    /// A server stream that is reopened whenever it ends or fails, until disposed.
    /// </summary>
    public interface IManagedSubscription<T> : IManagedSubscription {
        event Action<T> NewReply;
    }

    public interface IManagedSubscriptionFactory {
        IManagedSubscription<T> Create<T>(string name, Func<AsyncServerStreamingCall<T>> streamFactory);
    }

    public class ManagedSubscriptionFactory : IManagedSubscriptionFactory {
        private readonly ILoggerFactory _loggerFactory;

        public ManagedSubscriptionFactory(ILoggerFactory loggerFactory) {
            _loggerFactory = loggerFactory ?? NullLoggerFactory.Instance;
        }

        public IManagedSubscription<T> Create<T>(string name, Func<AsyncServerStreamingCall<T>> streamFactory) {
            return new ManagedSubscription<T>(name, streamFactory, _loggerFactory.CreateLogger<ManagedSubscription<T>>());
        }
    }

    public class ManagedSubscription<T> : IManagedSubscription<T> {
        public static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(1);

        private readonly string _name;
        private readonly Func<AsyncServerStreamingCall<T>> _streamFactory;
        private readonly ILogger _logger;
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        /// <summary>
        /// Holds 0 or 1; Interlocked.Exchange lets only the first Start launch the loop, even when
        /// Start is called from several threads.
        /// </summary>
        private int _started;
        /// <summary>
        /// Stays null until the first report, so the first SetConnected call always raises the
        /// event.
        /// </summary>
        private bool? _connected;

        public ManagedSubscription(string name, Func<AsyncServerStreamingCall<T>> streamFactory, ILogger logger) {
            _name = name;
            _streamFactory = streamFactory;
            _logger = logger ?? NullLogger.Instance;
        }

        public event Action<T> NewReply;
        public event Action<bool> ServiceConnectionChanged;

        public void Start() {
            if (Interlocked.Exchange(ref _started, 1) == 1) {
                return;
            }

            // Not awaited: Start returns at once and the loop runs on the thread pool.
            Task.Run(RunAsync);
        }

        private async Task RunAsync() {
            var token = _cts.Token;
            while (!token.IsCancellationRequested) {
                try {
                    using (var call = _streamFactory()) {
                        // Passing the token makes MoveNext throw once Dispose cancels, so an idle
                        // stream still stops.
                        while (await call.ResponseStream.MoveNext(token).ConfigureAwait(false)) {
                            SetConnected(true);
                            // Handlers run on the loop's thread; one that throws is caught below
                            // like a stream failure, so the call is dropped and reopened.
                            NewReply?.Invoke(call.ResponseStream.Current);
                        }
                    }

                    _logger.LogDebug("{Subscription}: stream ended", _name);
                }
                catch (Exception ex) when (!token.IsCancellationRequested) {
                    _logger.LogDebug(ex, "{Subscription}: stream failed", _name);
                }
                catch (Exception) {
                    break;
                }

                if (token.IsCancellationRequested) {
                    break;
                }

                SetConnected(false);
                try {
                    await Task.Delay(RetryDelay, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) {
                    break;
                }
            }
        }

        private void SetConnected(bool connected) {
            if (_connected == connected) {
                return;
            }

            _connected = connected;
            _logger.LogDebug("{Subscription}: connected {Connected}", _name, connected);
            ServiceConnectionChanged?.Invoke(connected);
        }

        public void Dispose() {
            _cts.Cancel();
        }
    }
}
