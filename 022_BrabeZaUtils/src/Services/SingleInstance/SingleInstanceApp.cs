/*
 * Keeps one running instance per app name with a named mutex, and passes a later instance's
 * command line to the first one over a named pipe. InitializeAsync creates the mutex. The creator
 * becomes the first instance and starts a pipe server whose messages, JSON arrays of strings, are
 * raised as CommandLineArgsReceived. A later instance drops its mutex handle, sends its own
 * arguments and gets false. WaitForFirstInstance instead waits for a previous instance to release
 * the mutex and then takes over as first instance. Cleanup, also run by Dispose, releases the
 * mutex and stops the server.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Utils.NamedPipes;
using BrabeZa.Utils.Threading;
using Newtonsoft.Json;

namespace BrabeZa.Utils.Services.SingleInstance
{
    public class SingleInstanceApp : ISingleInstanceApp, IDisposable
    {
        private const string MutexNameSuffix = "SingeInstance";
        private const string ChannelNameSuffix = "SingeInstanceIPCChannel";
        private static readonly ILog Log = LogManager.GetLogger<SingleInstanceApp>();

        private readonly IEnvironmentService _environmentService;
        private readonly INamedPipeFactory _namedPipeFactory;
        private readonly IMutexFactory _mutexFactory;
        private IMutex _mutex;
        private INamedPipeServer _server;

        public SingleInstanceApp(
            IEnvironmentService environmentService,
            INamedPipeFactory namedPipeFactory,
            IMutexFactory mutexFactory)
        {
            _environmentService = environmentService
                ?? throw new ArgumentNullException(nameof(environmentService));
            _namedPipeFactory = namedPipeFactory
                ?? throw new ArgumentNullException(nameof(namedPipeFactory));
            _mutexFactory = mutexFactory
                ?? throw new ArgumentNullException(nameof(mutexFactory));
        }

        public event Action<IReadOnlyList<string>> CommandLineArgsReceived;

        public async Task<bool> InitializeAsync(string appName)
        {
            var mutexName = GetMutexName(appName);
            // The out flag decides the role; a later instance disposes its handle at once and
            // keeps no mutex.
            _mutex = _mutexFactory.Create(true, mutexName, out bool isFirstInstance);

            if (isFirstInstance)
            {
                InitializeFirstInstance(appName);
            }
            else
            {
                _mutex.Dispose();
                _mutex = null;

                // A null argument list is sent as an empty JSON array, "[]".
                var args = _environmentService.GetCommandLineArgs() ?? Array.Empty<string>();
                await SignalFirstInstanceAsync(appName, args);
            }

            return isFirstInstance;
        }

        public bool WaitForFirstInstance(string appName, TimeSpan timeout)
        {
            var mutexName = GetMutexName(appName);
            _mutex = _mutexFactory.Create(true, mutexName, out bool success);

            if (!success)
            {
                Log.Info("The previous instance of the app is still running, waiting");

                try
                {
                    // Blocks for up to the given timeout while the previous instance releases the
                    // mutex. An abandoned mutex, left by a process that exited without releasing
                    // it, still hands ownership to the waiter, so it counts as success.
                    success = _mutex.WaitOne(timeout);
                }
                catch (AbandonedMutexException)
                {
                    Log.Warn("The previous instance of the app hasn't relesed the mutex properly");
                    success = true;
                }
                catch (Exception ex)
                {
                    Log.Error("Error waiting on single instance mutex", ex);
                    success = false;
                }
            }

            if (success)
            {
                InitializeFirstInstance(appName);
            }
            else
            {
                Log.Error("The previous instance of the app hasn't shut down within the timeout");

                _mutex.Dispose();
                _mutex = null;
            }

            return success;
        }

        /// <summary>
        /// Each field is cleared after it is released, so a second call does nothing.
        /// </summary>
        public void Cleanup()
        {
            if (_mutex != null)
            {
                _mutex.ReleaseMutex();
                _mutex.Dispose();
                _mutex = null;
            }

            if (_server != null)
            {
                _server.MessageReceived -= OnNamedPipeServerMessageReceived;
                _server.Dispose();
                _server = null;
            }
        }

        public void Dispose()
        {
            Cleanup();
        }

        private void InitializeFirstInstance(string appName)
        {
            var channelName = GetChannelName(appName);

            // If Start throws, _server stays assigned and Cleanup still disposes it; the app
            // remains the first instance but receives no forwarded arguments.
            _server = _namedPipeFactory.CreateServer(channelName);

            try
            {
                _server.Start();
                _server.MessageReceived += OnNamedPipeServerMessageReceived;
            }
            catch (Exception ex)
            {
                Log.Error("Failed to start named pipe server", ex);
            }
        }

        /// <summary>
        /// Expects a JSON array of strings such as ["app.exe","--open","a.txt"], which gives three
        /// arguments. Malformed JSON is logged and dropped, and handler exceptions are logged so
        /// that they do not reach the pipe server.
        /// </summary>
        private void OnNamedPipeServerMessageReceived(string obj)
        {
            string[] args;
            try
            {
                args = JsonConvert.DeserializeObject<string[]>(obj);
            }
            catch (JsonException ex)
            {
                Log.Error("Unexpected message format received, ignoring", ex);
                return;
            }

            try
            {
                CommandLineArgsReceived?.Invoke(args);
            }
            catch (Exception ex)
            {
                Log.Error("Error signalling command line args", ex);
            }
        }

        /// <summary>
        /// A send failure is only logged, so the later instance still gets false from
        /// InitializeAsync.
        /// </summary>
        private async Task SignalFirstInstanceAsync(string appName, IReadOnlyList<string> args)
        {
            var channelName = GetChannelName(appName);

            var client = _namedPipeFactory.CreateClient(channelName);
            var json = JsonConvert.SerializeObject(args);
            try
            {
                await client.SendAsync(json);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to signal first instance", ex);
            }
        }

        /// <summary>
        /// For appName "MyApp" this gives "MyApp_SingeInstance", and GetChannelName gives
        /// "MyApp_SingeInstanceIPCChannel". Both instances must pass the same appName to find each
        /// other.
        /// </summary>
        private string GetMutexName(string appName)
        {
            return appName + "_" + MutexNameSuffix;
        }

        private string GetChannelName(string appName)
        {
            return appName + "_" + ChannelNameSuffix;
        }
    }
}
